/*
 * Code-behind for a camera confirmation page. It loads its XAML, hides the navigation bar and sets
 * a translated back button title.
 */
using BraviNor.Localization.Interfaces;
using BraviNor.Model.Language;
using System;
using Xamarin.Forms;
namespace BraviNor.UI.Core.Views
{
    public partial class CameraConfirmationPage : ContentPage
    {
        #region Fields

        private readonly ITranslationService _translationService;

        #endregion


        #region Constructors

        public CameraConfirmationPage()
        {
            try
            {
                _translationService = DependencyService.Get<ITranslationService>();

                InitializeComponent();

                NavigationPage.SetHasNavigationBar(this, false);
                // The title uses the Back translation key, so it follows the language in effect
                // when the page is built.
                NavigationPage.SetBackButtonTitle(this, _translationService.ToCurrentLanguage(TranslationKey.Back));
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        #endregion
    }
}

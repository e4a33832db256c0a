/*
 * Transactions page code-behind that gets the translation service, loads the XAML and sets a
 * translated back-button title. Any exception in these steps is rethrown to the caller.
 */
using System;
using BraviNor.Localization.Interfaces;
using BraviNor.Model.Language;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BraviNor.UI.Core.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TransactionsPage : ContentPage
    {
        private readonly ITranslationService _translationService;

        public TransactionsPage()
        {
            try
            {
                // This is fetched first because the back-button title set below depends on it.
                _translationService = DependencyService.Get<ITranslationService>();
                
                InitializeComponent();

                // The title applies to the back button shown on pages pushed after this one, using
                // the translated Back text.
                NavigationPage.SetBackButtonTitle(this, _translationService.ToCurrentLanguage(
                    TranslationKey.Back));
            }
            catch(Exception ex) 
            {
                throw ex;
            }
        }
    }
}

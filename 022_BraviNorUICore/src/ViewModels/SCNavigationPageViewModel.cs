/*
 * Holds a title taken from the "title" navigation parameter and announces it only when that key is
 * present; a non-string value yields a null title.
 */
using Prism.Navigation;

namespace BraviNor.UI.Core.ViewModels
{
	public class SCNavigationPageViewModel : ViewModelBase
    {
        public string Title { get; private set; }

        public SCNavigationPageViewModel(INavigationService navigationService) : base(navigationService)
        {
        }

        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);

            if (parameters != null)
            {
                if (parameters.ContainsKey("title"))
                {
                    Title = parameters["title"] as string;
                    RaisePropertyChanged(nameof(Title));
                }
            }
        }

        protected override bool ShouldInterfaceStateBeTracked() => false;
    }
}

using System;
using System.Windows.Input;
using BraviNor.Localization.Interfaces;
using BraviNor.Model.Language;
using BraviNor.UI.Core.Constants;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using Xamarin.Forms;

namespace BraviNor.UI.Core.ViewModels
{
    /// <summary>
    /// Edits the activity list's filter: a state and a range of creation dates. Applying goes back
    /// to the list with the filter switched on.
    /// </summary>
    public class ActivityFilterPageViewModel : ViewModelBase
    {
        private readonly IPageDialogService _pageDialogService;
        private readonly ITranslationService _translationService;

        private ActivityFilter _filter = new ActivityFilter
        {
            ActivityStateFilter = ActivityStateFilter.All,
            StartDate = DateTime.Today,
            EndDate = DateTime.Today
        };

        private ICommand _stateCommand;
        private ICommand _applyCommand;

        public ActivityFilterPageViewModel(INavigationService navigationService, IPageDialogService pageDialogService) : base(navigationService)
        {
            _pageDialogService = pageDialogService;
            _translationService = DependencyService.Get<ITranslationService>();
        }

        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);

            // The list hands over a copy of its filter, so editing it here changes nothing there
            // until it is applied.
            if (parameters.TryGetValue(NavigationParametersConstants.Keys.ActivityFilter, out ActivityFilter filter))
            {
                _filter = filter;
                RaisePropertyChanged(nameof(State));
                RaisePropertyChanged(nameof(StartDate));
                RaisePropertyChanged(nameof(EndDate));
            }
        }

        public ActivityStateFilter State => _filter.ActivityStateFilter;

        /// <summary>
        /// A start after the end date is refused with an alert, and the date stays as it was.
        /// </summary>
        public DateTime StartDate
        {
            get => _filter.StartDate.Date;
            set => SetDate(value.Date <= EndDate, () => _filter.StartDate = value.Date, TranslationKey.InvalidStartDate, TranslationKey.InvalidStartDateMessage);
        }

        /// <summary>
        /// An end before the start date is refused with an alert, and the date stays as it was.
        /// </summary>
        public DateTime EndDate
        {
            get => _filter.EndDate.Date;
            set => SetDate(value.Date >= StartDate, () => _filter.EndDate = value.Date, TranslationKey.InvalidEndDate, TranslationKey.InvalidEndDateMessage);
        }

        /// <summary>
        /// Chooses the state; the parameter names an ActivityStateFilter (All, Posted, Pending or
        /// Failed).
        /// </summary>
        public ICommand StateCommand => _stateCommand ?? (_stateCommand = new DelegateCommand<string>(state =>
        {
            _filter.ActivityStateFilter = (ActivityStateFilter)Enum.Parse(typeof(ActivityStateFilter), state, true);
            RaisePropertyChanged(nameof(State));
        }));

        /// <summary>
        /// Goes back with the filter switched on; its range runs to the end of the end date.
        /// </summary>
        public ICommand ApplyCommand => _applyCommand ?? (_applyCommand = new DelegateCommand(async () =>
        {
            _filter.EndDate = EndDate.AddDays(1).AddTicks(-1);
            _filter.IsActive = true;

            await _navigationService.GoBackAsync(new NavigationParameters
            {
                { NavigationParametersConstants.Keys.ActivityFilter, _filter }
            });
        }));

        private void SetDate(bool valid, Action assign, TranslationKey title, TranslationKey message)
        {
            if (valid)
            {
                assign();
            }
            else
            {
                _pageDialogService.DisplayAlertAsync(_translationService.ToCurrentLanguage(title),
                                                     _translationService.ToCurrentLanguage(message),
                                                     _translationService.ToCurrentLanguage(TranslationKey.OK));
            }

            RaisePropertyChanged(nameof(StartDate));
            RaisePropertyChanged(nameof(EndDate));
        }
    }
}

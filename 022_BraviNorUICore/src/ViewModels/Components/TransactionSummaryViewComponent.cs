/*
 * Wraps one transaction summary as a list item for display, exposing localised dates, status,
 * description and type name built through the base class's translation service. Search and filter
 * methods decide whether the item stays visible: the state filter maps filter values onto
 * transaction states, and the text search checks title, description, reference and status.
 * Translated type names are stored in a static cache shared by every instance and keyed by
 * transaction type.
 */
using System;
using System.Collections.Concurrent;
using BraviNor.Common;
using BraviNor.Localization.Interfaces;
using BraviNor.Model;
using BraviNor.Model.Transaction;
using BraviNor.UI.Core.ExtensionMethods;

namespace BraviNor.UI.Core.ViewModels.Components
{
    public class TransactionSummaryViewComponent : BaseViewComponent
    {
        /// <summary>
        /// Lazy creates the dictionary on first use. Because it is static and keyed only by type,
        /// the first translation stored for a type is returned to every later instance.
        /// </summary>
        private static readonly Lazy<ConcurrentDictionary<TransactionType, string>> _TransactionTypeTranslationCache =
            new Lazy<ConcurrentDictionary<TransactionType, string>>(() => new ConcurrentDictionary<TransactionType, string>());

        private readonly TransactionSummary _summary;

        /// <summary>
        /// Instances are built only through FromTransactionSummary, and a null summary throws here.
        /// </summary>
        private TransactionSummaryViewComponent(ITranslationService translationService, TransactionSummary summary) : base(translationService)
        {
            _summary = summary ?? throw new ArgumentNullException(nameof(summary));
        }

        public static TransactionSummaryViewComponent FromTransactionSummary(
            ITranslationService translationService, 
            TransactionSummary summary)
        {
            return new TransactionSummaryViewComponent(translationService, summary);
        }

        public bool FallsWithinDateRange(UtcDateRange dateRange)
        {
            // Tests the stored creation time as it is, before the local-time conversion that
            // Created applies.
            return dateRange.FallsWithinRange(_summary.Created);
        }

        #region Base members

        public override DateTime Created
        {
            get { return _summary.Created.ToLocalTime(); }
        }

        public override string Id
        {
            get { return _summary.Id; }
        }

        public override TransactionState State
        {
            get { return _summary.State; }
        }

        #endregion

        public string LocalisedCreateDate
        {
            // Formats the local creation time with the current culture's short date pattern.
            get { return _summary.Created.ToLocalTime().ToString("d", _translationService.CurrentCulture); }
        }

        public string CompanyName
        {
            get { return _summary.CompanyName; }
        }

        public string Title
        {
            // Null when the summary has no resource context.
            get { return _summary.ResourceContext?.DisplayValue; }
        }

        public string Description
        {
            get
            {
                bool result = _summary.Type != TransactionType.ImageOnly;
                // An image-only entry, which has no gross value, gives a null description, so it
                // is left out of search. Example: a gross of 12.5 shows as "<type> - <symbol>12.50".
                return result ? $"{LocalisedTransactionType} - {LocalisedCurrencySymbol}{LocalisedGrossDisplayValue}" : null;
            }
        }

        public string Reference
        {
            get { return _summary.Ref; }
        }

        public string LocalisedStatus
        {
            get
            {
                switch (_summary.State)
                {
                    case TransactionState.Uploaded:
                        return _translationService.ToCurrentLanguage(Model.Language.TranslationKey.UploadedPendingProcessing);
                    case TransactionState.Rejected:
                        return _translationService.ToCurrentLanguage(Model.Language.TranslationKey.UploadedProcessingFailed);
                    case TransactionState.PendingUpload:
                        return _translationService.ToCurrentLanguage(Model.Language.TranslationKey.Pending);
                    case TransactionState.Completed:
                        // The PostedOn text is trimmed and joined to the posted date by one space;
                        // with no posted date the date part is null, which leaves a trailing
                        // space.
                        return _translationService.ToCurrentLanguage(Model.Language.TranslationKey.PostedOn).TrimEnd() + $" {LocalisedPostedDate}";
                    default:
                        // Any other state gives null, which the text search then skips.
                        return null;
                }
            }
        }

        public bool IsDeletable => _summary.IsDeletable;

        public bool MatchesFilterState(ActivityStateFilter? state)
        {
            // A null filter matches everything. Failed corresponds to Rejected, and values not
            // listed also match.
            return !state.HasValue || state.Value switch
            {
                ActivityStateFilter.All => true,
                ActivityStateFilter.Failed => _summary.State == TransactionState.Rejected,
                ActivityStateFilter.Pending => _summary.State == TransactionState.Uploaded || _summary.State == TransactionState.PendingUpload,
                ActivityStateFilter.Posted => _summary.State == TransactionState.Completed,
                _ => true,
            };
        }

        public bool MatchesSearchText(string searchText)
        {
            // Blank search text matches every item; otherwise the checks stop at the first field
            // that contains the text.
            return  string.IsNullOrWhiteSpace(searchText) ||
                    IsNotNullAndContainsSearchTextIgnoringCase(Title, searchText) ||
                    IsNotNullAndContainsSearchTextIgnoringCase(Description, searchText) ||
                    IsNotNullAndContainsSearchTextIgnoringCase(Reference, searchText) ||
                    IsNotNullAndContainsSearchTextIgnoringCase(LocalisedStatus, searchText);
        }

        private bool IsNotNullAndContainsSearchTextIgnoringCase(string target, string searchText)
        {
            // Blank fields are skipped, so they never match.
            return !string.IsNullOrWhiteSpace(target) && target.ContainsIgnoringCase(searchText);
        }

        private string LocalisedPostedDate
        {
            get { return _summary.Posted?.ToLocalTime().ToString("d", _translationService.CurrentCulture); }
        }

        private string LocalisedTransactionType => GetCachedTranslationForLocalisedTransactionName();

        private string LocalisedCurrencySymbol => _translationService.CurrentCulture.NumberFormat.CurrencySymbol;

        /// <summary>
        /// Reads Value on the gross amount, so this must only be used for entries that have a gross
        /// value, as Description ensures. Example: 3 formats as 3.00, or as 3,00 in a culture with
        /// a comma separator.
        /// </summary>
        private string LocalisedGrossDisplayValue => _summary.GrossValue.Value.ToString("0.00", _translationService.CurrentCulture);
        #region Caching results of translations

        private string GetCachedTranslationForLocalisedTransactionName()
        {
            // A failed lookup stores null, which ContainsKey still reports, so a missing
            // translation is cached and never retried; TryAdd keeps any entry that another thread
            // stored first.
            if (!_TransactionTypeTranslationCache.Value.ContainsKey(_summary.Type))
            {
                string translatedString = GetTranslationForLocalisedTransactionName();
                _TransactionTypeTranslationCache.Value.TryAdd(_summary.Type, translatedString);
            }

            return _TransactionTypeTranslationCache.Value.ContainsKey(_summary.Type) ? 
                _TransactionTypeTranslationCache.Value[_summary.Type] : 
                null;
        }

        /// <summary>
        /// Both the display-name key lookup and the translation run inside the try, so either one
        /// failing gives null.
        /// </summary>
        private string GetTranslationForLocalisedTransactionName()
        {
            try
            {
                var key = _summary.Type.GetDisplayNameTranslationKey();
                return _translationService.ToCurrentLanguage(key);
            }
            catch
            {
                // Suppress exceptions if translation is missing
            }

            return null;
        }

        #endregion
    }
}

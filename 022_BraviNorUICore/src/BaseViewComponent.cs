using System;
using BraviNor.Localization.Interfaces;
using BraviNor.Model.Transaction;

namespace BraviNor.UI.Core
{
    /// <summary>
    /// Base of the components that present a transaction, with the translation service they
    /// present it in.
    /// </summary>
    public abstract class BaseViewComponent : IViewComponent
    {
        protected readonly ITranslationService _translationService;

        protected BaseViewComponent(ITranslationService translationService)
        {
            _translationService = translationService ?? throw new ArgumentNullException(nameof(translationService));
        }

        public abstract string Id { get; }

        public abstract DateTime Created { get; }

        public abstract TransactionState State { get; }
    }
}

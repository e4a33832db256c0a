/*
 * Holds the fields shared by ledger transactions and drives their upload lifecycle. Creating a new
 * one assigns a fresh correlation GUID and applies default values, while rehydrating one from
 * stored data checks the supplied correlation id instead. BuildValidators gives
 * TransactionBase.Initialize one validator per mapped field, and two of those come from virtual
 * hooks that subtypes can replace. After the base SetStateAsPendingUpload, SetStateAsUploaded
 * moves the transaction on, and the response then ends it in Rejected or Completed.
 * ResetStateForReSubmission sends a PendingUpload or Rejected transaction back to PendingUpload
 * with its messages cleared and a new correlation id.
 */
using Newtonsoft.Json;
using BraviNor.Model.Resource;
using BraviNor.Model.Resource.Metadata;
using static BraviNor.Model.Resource.VerbResponse;
using BraviNor.Model.Schema;
using BraviNor.Model.Transaction.Validation;
using BraviNor.Model.Transaction.Validation.Validator;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BraviNor.Model.Transaction
{
    /// <summary>
    /// Super for all ledger-resident transactions of the various subtypes (supplier inv., supplier pay., nominal inv., etc.)
    /// A restructuring may be called for, in formalising an hierarchy that refines all this.
    /// </summary>
    public abstract class LedgerTransaction : TransactionBase
    {
        #region Transaction lifetime

                /// <summary>
                /// Creation path: the base constructor first sets Id, Created, state New and the
                /// image bytes, and then the correlation id and defaults are added.
                /// SetDefaultValuesForInitialCreation is virtual, so a subtype override runs here,
                /// before that subtype's own constructor body.
                /// </summary>
                protected LedgerTransaction(TransactionType type, Company company, byte[] imageBytes)
            : base(type, company, imageBytes)
        {
            AssignNewCorrelationId();
            SetDefaultValuesForInitialCreation();
        }

        /// <summary>
        /// Rehydration path for stored transactions; it neither replaces the correlation id nor
        /// applies creation defaults. A correlationId that is blank or not a GUID throws
        /// ArgumentException, and messages are kept as given, null included.
        /// </summary>
        protected LedgerTransaction(string id,
                                    string correlationId,
                                    DateTime created,
                                    TransactionState state,
                                    TransactionType type,
                                    Company.MicrosoftGroupIdentifier groupIdentifier,
                                    string imageFileName,
                                    DateTime? posted,
                                    IEnumerable<VerbResponseMessage> messages)
            : base(id, created, type, state, groupIdentifier, imageFileName, posted)
        {
            ValidateAndAssignGuidBasedId(correlationId, nameof(correlationId), () => CorrelationId = correlationId);
            Messages = messages;
        }

        #region Common initialisation

        /// <summary>
        /// GUID string identifying one submission; every ResetStateForReSubmission replaces it, so
        /// each resubmission carries a different value.
        /// </summary>
        [JsonProperty("correlationId")]
        public string CorrelationId { get; private set; }

        /// <summary>
        /// Response messages from a rejected submission; SetStateAsRejected sets them and
        /// ResetStateForReSubmission clears them to null.
        /// </summary>
        [JsonProperty("messages")]
        public IEnumerable<VerbResponseMessage> Messages { get; private set; }

        [JsonProperty("account")]
        [MappedSchemaField(TransactionFieldName.Account)]
        public Account Account { get; set; }

        [JsonProperty("chequeNo")]
        [MappedSchemaField(TransactionFieldName.ChequeNo)]
        public string ChequeNo { get; set; }

        #endregion

        #region 'LedgerTransaction' identifier

        /// <summary>
        /// With Prefix "INV" and Ref "123", the result is "INV", the delimiter and "123" joined and
        /// trimmed at both ends; a null or whitespace Prefix returns Ref untouched, null included.
        /// The delimiter is read through the inherited Schema property, so a non-blank Prefix needs
        /// Initialize to have run, or that getter throws ApplicationException.
        /// </summary>
        [JsonIgnore]
        public string CompoundReference => !string.IsNullOrWhiteSpace(Prefix)
                                         ? (Prefix + Schema.ComponentReferenceDelimiter + Ref).Trim()
                                         : Ref;

        #endregion

        #region Transaction details

        /// <summary>
        /// Virtual; creation sets it to today's UTC date with the time cut off.
        /// </summary>
        [JsonProperty("date")]
        [MappedSchemaField(TransactionFieldName.Date)]
        public virtual DateTime? Date { get; set; }

        [JsonProperty("datePaid")]
        [MappedSchemaField(TransactionFieldName.DatePaid)]
        public DateTime? DatePaid { get; set; }

        [JsonProperty("department")]
        [MappedSchemaField(TransactionFieldName.Department)]
        public Division Department { get; set; }

        [JsonProperty("details")]
        [MappedSchemaField(TransactionFieldName.Details)]
        public string Details { get; set; }

        [JsonProperty("dueDate")]
        [MappedSchemaField(TransactionFieldName.DueDate)]
        public DateTime? DueDate { get; set; }

        /// <summary>
        /// Net plus GrossTax, with a null Net counted as 0. Net 100 with tax amounts of 20 and 5
        /// gives 125, and a null Net with the same taxes gives 25. It is not serialised, so it is
        /// recomputed on every read.
        /// </summary>
        [JsonIgnore]
        public float Gross => (Net ?? 0) + GrossTax;

        /// <summary>
        /// Sums the Amount of each TaxAmount; a null list or a null entry counts as 0, so amounts
        /// 20, null and 5 give 25.
        /// </summary>
        [JsonIgnore]
        public float GrossTax => TaxAmounts?.Sum(amt => amt?.Amount ?? 0) ?? 0;

        [JsonProperty("net")]
        [MappedSchemaField(TransactionFieldName.Net)]
        public float? Net { get; set; }

        [JsonProperty("payRef")]
        [MappedSchemaField(TransactionFieldName.PayRef)]
        public string PayRef { get; set; }

        [JsonProperty("isPaid")]
        [MappedSchemaField(TransactionFieldName.Paid)]
        public bool? IsPaid { get; set; }

        [JsonProperty("prefix")]
        [MappedSchemaField(TransactionFieldName.Prefix)]
        public string Prefix { get; set; }

        [JsonProperty("project")]
        [MappedSchemaField(TransactionFieldName.Project)]
        public Project Project { get; set; }

        [JsonProperty("ref")]
        [MappedSchemaField(TransactionFieldName.Ref)]
        public string Ref { get; set; }

        /// <summary>TaxCodes are unsigned (non-negative), the signage in any requests must be handled higher up the stack
        /// ((-)VAT RCgd. S p. vs (+)VAT RG).. e.g using respective wrapper objects substituted-in at the mapping-to-API layer
        /// </summary>
        [JsonProperty("taxCode")]
        [MappedSchemaField(TransactionFieldName.TaxCode)]
        public TaxCode TaxCode { get; set; }

        /// <summary>
        /// Not mapped to a schema field; the list is checked as a whole by the TaxAmountValidator
        /// that BuildValidators appends.
        /// </summary>
        [JsonProperty("taxAmounts")]
        public IEnumerable<TaxAmount> TaxAmounts { get; set; }

        #endregion

        #region Parent-implementation overrides & custom/ /overriden family of actions

        /// <summary>
        /// The company must belong to the same group as the transaction, compared by group Id; a
        /// null or foreign company throws ArgumentException before the summary is built.
        /// </summary>
        public override TransactionSummary BuildSummary(Company company)
        {
            if (company == null || company.Group.Id != GroupIdentifier.Id)
                throw new ArgumentException(nameof(company));

            return TransactionSummary.FromLedgerTransaction(company, this);
        }

        /// <summary>
        /// Gives Initialize one validator per field, each bound to that field's definition in the
        /// capture schema. Date also takes the global date settings, and Ref takes the global
        /// reference settings together with the Prefix field. DatePaid and PayRef are wrapped in
        /// PaidExclusiveFieldValidator, and BankAccount and ChequeNo come from the virtual hooks
        /// below. The list is never empty, which Initialize requires.
        /// </summary>
        protected override IEnumerable<IValidator> BuildValidators(TransactionSchema captureSchema,
                                                                   TransactionSchemaMetadata globalSchema)
        {
            return new List<IValidator>
            {
                new ResourceSelectionValidator(TransactionFieldName.Account,
                                               captureSchema.GetFieldByName(TransactionFieldName.Account)),

                GetBankAccountFieldValidator(captureSchema),
                GetChequeNumberFieldValidator(captureSchema),

                new ResourceSelectionValidator(TransactionFieldName.Customer,
                                               captureSchema.GetFieldByName(TransactionFieldName.Customer)),

                new NullableDateValidator(TransactionFieldName.Date,
                                          captureSchema.GetFieldByName(TransactionFieldName.Date),
                                          globalSchema.Date),

                new PaidExclusiveFieldValidator(
                        new DateOnOrAfterLinkedDateValidator(TransactionFieldName.DatePaid,
                                                             TransactionFieldName.Date,
                                                             captureSchema.GetFieldByName(TransactionFieldName.DatePaid))),

                new ResourceSelectionValidator(TransactionFieldName.Department,
                                               captureSchema.GetFieldByName(TransactionFieldName.Department)),

                new StringValidator(TransactionFieldName.Details,
                                    captureSchema.GetFieldByName(TransactionFieldName.Details)),

                new DateOnOrAfterLinkedDateValidator(TransactionFieldName.DueDate,
                                                     TransactionFieldName.Date,
                                                     captureSchema.GetFieldByName(TransactionFieldName.DueDate)),

                new MonetaryAmountValidator(TransactionFieldName.Net,
                                            captureSchema.GetFieldByName(TransactionFieldName.Net)),

                new PaidExclusiveFieldValidator(
                        new StringValidator(TransactionFieldName.PayRef,
                                            captureSchema.GetFieldByName(TransactionFieldName.PayRef))),

                new IsPaidValidator(captureSchema.GetFieldByName(TransactionFieldName.Paid)),

                new PrefixValidator(captureSchema.GetFieldByName(TransactionFieldName.Prefix)),

                new ResourceSelectionValidator(TransactionFieldName.Project,
                                               captureSchema.GetFieldByName(TransactionFieldName.Project)),

                new ReferenceValidator(TransactionFieldName.Ref,
                                       captureSchema.GetFieldByName(TransactionFieldName.Ref),
                                       globalSchema.Reference,
                                       captureSchema.GetFieldByName(TransactionFieldName.Prefix)),

                new ResourceSelectionValidator(TransactionFieldName.Supplier,
                                               captureSchema.GetFieldByName(TransactionFieldName.Supplier)),

                new ResourceSelectionValidator(TransactionFieldName.TaxCode,
                                               captureSchema.GetFieldByName(TransactionFieldName.TaxCode)),

                new TaxAmountValidator()
            };
        }

        /// <summary>
        /// Hook for subtypes; here ChequeNo is checked as a plain string field, and
        /// SupplierInvoiceTransaction wraps the same validator in PaidExclusiveFieldValidator.
        /// </summary>
        protected virtual IValidator GetChequeNumberFieldValidator(TransactionSchema captureSchema)
        {
            return new StringValidator(TransactionFieldName.ChequeNo,
                                       captureSchema.GetFieldByName(TransactionFieldName.ChequeNo));
        }

        /// <summary>
        /// Hook for subtypes; here BankAccount is checked as a plain resource selection.
        /// </summary>
        protected virtual IValidator GetBankAccountFieldValidator(TransactionSchema captureSchema)
        {
            return new ResourceSelectionValidator(TransactionFieldName.BankAccount,
                                                  captureSchema.GetFieldByName(TransactionFieldName.BankAccount));
        }

        /// <summary>
        /// Completed, PendingUpload and Rejected allow deletion, while New and Uploaded do not;
        /// CanBeDeleted tests the current state against this list.
        /// </summary>
        protected override IEnumerable<TransactionState> GetStatesWhereDeletionPermitted()
        {
            return _ValidDeletionStates.Value;
        }

        /// <summary>
        /// Only PendingUpload and Rejected allow editing, so a transaction can't be edited while it
        /// is New, Uploaded or Completed.
        /// </summary>
        protected override IEnumerable<TransactionState> GetStatesWhereEditingPermitted()
        {
            return _ValidEditStates.Value;
        }

        /// <summary>
        /// Runs only from the creation constructor; SupplierInvoiceTransaction's override calls
        /// this first, so Date is set before its own defaults.
        /// </summary>
        protected virtual void SetDefaultValuesForInitialCreation()
        {
            Date = DateTime.UtcNow.Date;
        }

        /// <summary>
        /// Guid.ToString gives the 36-character hyphenated form, which ValidateAndAssignGuidBasedId
        /// accepts when the transaction is later rehydrated.
        /// </summary>
        private void AssignNewCorrelationId()
        {
            CorrelationId = Guid.NewGuid().ToString();
        }

        #endregion
        #endregion

        /// <summary>
        /// Allowed only from New or PendingUpload; calling it again on an Uploaded transaction
        /// throws InvalidOperationException rather than passing silently.
        /// </summary>
        public void SetStateAsUploaded()
        {
            if (State != TransactionState.New && State != TransactionState.PendingUpload)
                throw new InvalidOperationException($"A transaction at state '{State}' cannot be set as '{TransactionState.Uploaded}'");

            // Transition
            SetState(TransactionState.Uploaded);
        }

        /// <summary>
        /// The base call checks the state and throws before anything changes, so a refused reset
        /// leaves Messages and CorrelationId untouched. On success the old rejection messages are
        /// cleared and a fresh correlation id marks the new submission.
        /// </summary>
        public override void ResetStateForReSubmission()
        {
            base.ResetStateForReSubmission();

            Messages = null;
            AssignNewCorrelationId();  // Must be new, given additional content is part of the resubmission - Sage's requirement
        }

        #region Post-persistence state-setting Methods

        /// <summary>
        /// Only an Uploaded transaction can be rejected; failureMessages are stored as given, null
        /// allowed, after the state changes.
        /// </summary>
        public void SetStateAsRejected(IEnumerable<VerbResponseMessage> failureMessages)
        {
            if (State != TransactionState.Uploaded)
                throw new InvalidOperationException($"A transaction at state '{State}' cannot be set as '{TransactionState.Rejected}'");

            // Transition
            SetState(TransactionState.Rejected);
            Messages = failureMessages;
        }

        /// <summary>
        /// Only an Uploaded transaction can complete. The response's Created timestamp becomes
        /// Posted and must be UTC; a null response or a non-UTC time throws before SetState, so the
        /// state stays Uploaded.
        /// </summary>
        public void SetStateAsCompleted(VerbResponse successResponse)
        {
            if (State != TransactionState.Uploaded)
                throw new InvalidOperationException($"A transaction at state '{State}' cannot be set as '{TransactionState.Completed}'");
            if (successResponse == null)
                throw new ArgumentNullException(nameof(successResponse));

            // Test & assign
            ValidateAndAssignUTCDateTime(successResponse.Created, $"{nameof(VerbResponse)}.{nameof(VerbResponse.Created)}", () => Posted = successResponse.Created);

            // Transition
            SetState(TransactionState.Completed);
        }
        #endregion

        #region Privates
        /// <summary>
        /// Static Lazy lists, built on first use and shared by every ledger transaction and subtype
        /// instance.
        /// </summary>
        private static readonly Lazy<IEnumerable<TransactionState>> _ValidDeletionStates = new Lazy<IEnumerable<TransactionState>>(
                                                                        () => new List<TransactionState>
                                                                        {
                                                                            TransactionState.Completed,
                                                                            TransactionState.PendingUpload,
                                                                            TransactionState.Rejected

                                                                        });

        /// <summary>
        /// Edit states are a subset of the deletion states: a Completed transaction can be deleted
        /// but not edited.
        /// </summary>
        private static readonly Lazy<IEnumerable<TransactionState>> _ValidEditStates = new Lazy<IEnumerable<TransactionState>>(
                                                                        () => new List<TransactionState>
                                                                        {
                                                                            TransactionState.PendingUpload,
                                                                            TransactionState.Rejected
                                                                        });
        #endregion
    }
}

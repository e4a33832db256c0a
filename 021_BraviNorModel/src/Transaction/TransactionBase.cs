/*
 * Holds the identity, timestamps, state and source image of every transaction, plus the
 * schema-driven validation shared by subtypes. A new capture starts in state New with a fresh Id,
 * the UTC creation time and image bytes in memory; a stored one is rebuilt from a GUID Id, UTC
 * dates and the saved image file name. Initialize must run once before Validate, Schema or
 * GlobalSchema are usable, and SetImageRepository must run once before an image can be saved or
 * read from the repository. Every state change goes through SetState, which checks the target
 * against GetValidTransactionStates.
 */
using BraviNor.Model.DataAccess.Interfaces;
using Newtonsoft.Json;
using BraviNor.Model.Resource.Metadata;
using BraviNor.Model.Resource;
using BraviNor.Model.Schema;
using BraviNor.Model.Transaction.Validation;
using BraviNor.Model.Transaction.Validation.Validator;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace BraviNor.Model.Transaction
{
    /// <summary>Parent of all Sage-descendant transactions.
    /// Contains Version 2.1 common items
    /// </summary>
    public abstract class TransactionBase
    {
        #region Instantiation/Type-related actions

        /// <summary>
        /// A null company, or a company whose Group is null, throws ArgumentNullException, and so
        /// does a null or empty image. The image is kept in memory only; SaveImageAsync later
        /// writes it and sets ImageFileName.
        /// </summary>
        protected TransactionBase(TransactionType type, Company company, byte[] imageBytes)
        {
            Id = Guid.NewGuid().ToString();
            Created = DateTime.UtcNow;
            Type = type;
            State = TransactionState.New;
            GroupIdentifier = company?.Group ?? throw new ArgumentNullException(nameof(company));

            if (imageBytes == null || !imageBytes.Any())
                throw new ArgumentNullException(nameof(imageBytes));

            ImageBytes = imageBytes;
        }

        /// <summary>
        /// Rehydration: id must be a GUID and created must be UTC, both checked by the helpers
        /// below, and imageFileName must be non-blank, so a rebuilt transaction always has
        /// ImageSaved true. posted is optional but must be UTC when present.
        /// </summary>
        protected TransactionBase(string id,
                                  DateTime created,
                                  TransactionType type,
                                  TransactionState state,
                                  Company.MicrosoftGroupIdentifier groupIdentifier,
                                  string imageFileName,
                                  DateTime? posted)
        {
            ValidateAndAssignGuidBasedId(id, nameof(id), () => Id = id);
            ValidateAndAssignUTCDateTime(created, nameof(created), () => Created = created);

            Type = type;
            SetState(state);
            GroupIdentifier = groupIdentifier ?? throw new ArgumentNullException(nameof(groupIdentifier));

            if (string.IsNullOrWhiteSpace(imageFileName))
                throw new ArgumentNullException(nameof(imageFileName));

            // Trimmed so surrounding whitespace never reaches the repository lookup in
            // GetImageAsync.
            ImageFileName = imageFileName.Trim();

            if (posted.HasValue)
                ValidateAndAssignUTCDateTime(posted.Value, nameof(posted), () => Posted = posted);
        }

        #endregion

        #region Core properties (v2.1 common)
        [JsonProperty("id")]
        public string Id { get; private set; }

        [JsonProperty("created")]
        public DateTime Created { get; private set; }

        [JsonProperty("state")]
        public TransactionState State { get; private set; }

        [JsonProperty("imageFileName")]
        public string ImageFileName { get; private set; }

        [JsonProperty("groupIdentifier")]
        public Company.MicrosoftGroupIdentifier GroupIdentifier { get; private set; }

        /// <summary>
        /// Protected setter so that LedgerTransaction can set it from the success response.
        /// </summary>
        [JsonProperty("posted")]  // Is the posting *date*, not "when the capture app' received the complete or failed response"
        public DateTime? Posted { get; protected set; }
        #endregion

        #region Core subtype properties (v2.1 common)

        [JsonIgnore]
        public TransactionType Type { get; private set; }
        #endregion

        #region Model reference access and other internals (non-PO)

        /// <summary>
        /// Assigned last in Initialize, so a read that doesn't throw means initialization finished.
        /// </summary>
        [JsonIgnore]
        public TransactionSchemaMetadata GlobalSchema => _globalSchema ?? throw new ApplicationException("Transaction has not been initialized");

        [JsonIgnore]
        public ITransactionSchema Schema => _schema ?? throw new ApplicationException("Transaction has not been initialized");

        [JsonIgnore]
        public TransactionValidator Validator => _validator ?? throw new ApplicationException("Transaction has not been initialized");

        /// <summary>
        /// True once a file name exists, either from rehydration or from a successful
        /// SaveImageAsync; SaveImageAsync uses it to skip a second write.
        /// </summary>
        [JsonIgnore]
        public bool ImageSaved => !string.IsNullOrWhiteSpace(ImageFileName);
        #endregion

        #region Associated Resource Object access (non-PO)

        /// <summary>
        /// The setter calls OnCustomerChanged after every assignment, even of the same value or
        /// null; Supplier and BankAccount follow the same pattern.
        /// </summary>
        [JsonProperty("customer")]
        [MappedSchemaField(TransactionFieldName.Customer)]
        public Customer Customer
        {
            get => _customer;
            set
            {
                _customer = value;
                OnCustomerChanged();
            }
        }

        /// <summary>For derived-type use only, inject behaviour as required
        /// </summary>
        protected virtual void OnCustomerChanged()
        {
        }

        [JsonProperty("supplier")]
        [MappedSchemaField(TransactionFieldName.Supplier)]
        public Supplier Supplier
        {
            get => _supplier;
            set
            {
                _supplier = value;
                OnSupplierChanged();
            }
        }

        /// <summary>For derived-type use only, inject behaviour as required
        /// </summary>
        protected virtual void OnSupplierChanged()
        {
        }

        [MappedSchemaField(TransactionFieldName.BankAccount)]
        [JsonProperty("bankAccount")]
        public BankAccount BankAccount
        {
            get => _bankAccount;
            set
            {
                _bankAccount = value;
                OnBankAccountChanged();
            }
        }

        /// <summary>For derived-type use only, inject behaviour as required
        /// </summary>
        protected virtual void OnBankAccountChanged()
        {
        }
        #endregion

        #region Image, validation & summary
        /// <summary>
        /// Set once through SetImageRepository; needed by SaveImageAsync, and by GetImageAsync when
        /// no bytes are cached.
        /// </summary>
        [JsonIgnore]
        private IImageRepository ImageRepository { get; set; }

        /// <summary>
        /// In-memory image, set on creation or cached after the first repository read.
        /// </summary>
        [JsonIgnore]
        private byte[] ImageBytes { get; set; }

        /// <summary>
        /// One-shot: a second call throws InvalidOperationException and null arguments throw
        /// ArgumentNullException, all outside the try, so they are not wrapped. Anything thrown
        /// while building validators, including a null or empty list, comes out as
        /// ApplicationException "Initialize failed". Nothing is assigned until the validator
        /// exists, so a failed call can be retried.
        /// </summary>
        public void Initialize(TransactionSchema captureSchema, TransactionSchemaMetadata globalSchema)
        {
            if (_schema != null)
                throw new InvalidOperationException("Transaction has already been initialized");
            if (captureSchema == null)
                throw new ArgumentNullException(nameof(captureSchema));
            if (globalSchema == null)
                throw new ArgumentNullException(nameof(globalSchema));

            try
            {
                IEnumerable<IValidator> validators = BuildValidators(captureSchema, globalSchema);
                _validator = validators != null && validators.Any() ? new TransactionValidator(this, validators) : throw new ArgumentNullException(nameof(validators));
                _schema = captureSchema;
                _globalSchema = globalSchema;  // Wait to assign this, as clients use it to gauge readiness
            }
            catch (System.Exception ex)
            {
                throw new ApplicationException("Initialize failed", ex);
            }
        }

        protected abstract IEnumerable<IValidator> BuildValidators(TransactionSchema captureSchema,
                                                                   TransactionSchemaMetadata globalSchema);

        public abstract TransactionSummary BuildSummary(Company company);

        public abstract CodedResourceBase GetResourceContext();

        /// <summary>
        /// Allowed once; a second call throws InvalidOperationException and a null repository
        /// throws ArgumentNullException.
        /// </summary>
        public void SetImageRepository(IImageRepository imageRepository)
        {
            if (ImageRepository != null)
                throw new InvalidOperationException("Image repository has already been assigned");

            ImageRepository = imageRepository ?? throw new ArgumentNullException(nameof(imageRepository));
        }

        /// <summary>
        /// Before Initialize the Validator getter throws; that and any validator error are wrapped
        /// as ApplicationException, e.g. "SupplierInvoiceTransaction : Validation failure".
        /// </summary>
        public IValidationResult Validate()
        {
            try
            {
                return Validator.Validate();
            }
            catch (System.Exception ex)
            {
                throw new ApplicationException($"{GetType().Name} : Validation failure", ex);
            }
        }

        /// <summary>
        /// Allowed only from PendingUpload or Rejected; from PendingUpload the SetState call
        /// changes nothing.
        /// </summary>
        public virtual void ResetStateForReSubmission()
        {
            if (!CanBeEditedForResubmission)
                throw new InvalidOperationException($"Transaction cannot be reset at state '{State}'");

            SetState(TransactionState.PendingUpload);
        }

        /// <summary>
        /// Runs the full validation on each call and keeps only the flag, so it throws like
        /// Validate when not initialized.
        /// </summary>
        public bool IsValid()
        {
            return Validate().IsValid;
        }

        /// <summary>
        /// Returns cached bytes when present without touching the repository; otherwise it needs
        /// both the repository and a file name, reads once and caches the result. Every failure,
        /// including the checks here, is rethrown as ApplicationException naming the transaction
        /// Id.
        /// </summary>
        public async Task<byte[]> GetImageAsync()
        {
            try
            {
                if (ImageBytes != null)  // Avoid multiple read-outs of the image
                    return ImageBytes;
                
                if (ImageRepository == null)  // Order is intentional: if the app is working properly we should have the byte[] already
                    throw new ApplicationException($"{nameof(ImageRepository)} not initialized");

                if (string.IsNullOrWhiteSpace(ImageFileName))
                    throw new ApplicationException($"Missing {nameof(ImageFileName)}");

                ImageBytes = await ImageRepository.ReadImageAsync(ImageFileName);

                return ImageBytes;

            }
            catch (System.Exception ex)
            {
                throw new ApplicationException($"Could not get image for transaction '{Id}'", ex);
            }
        }

        /// <summary>
        /// Writes the image only when no file name exists yet: it returns false without writing for
        /// an already saved image, and true after storing the FileName the repository returns.
        /// Failures are rethrown as ApplicationException "Failed to save image".
        /// </summary>
        public async Task<bool> SaveImageAsync()
        {
            try
            {
                if (ImageSaved)
                {
                    return false;
                }

                if (ImageBytes?.Length < 1)
                    throw new ApplicationException("No image present");
                if (ImageRepository == null)
                    throw new ApplicationException("ImageRepository not initialized");

                ImageFileName = (await ImageRepository.SaveImageAsync(ImageBytes)).FileName;

                return true;
            }
            catch (System.Exception ex)
            {
                throw new ApplicationException("Failed to save image", ex);
            }
        }
        #endregion

        #region Common state management
        /// <summary>
        /// Only a New transaction can move to PendingUpload, the step before SetStateAsUploaded.
        /// </summary>
        public void SetStateAsPendingUpload()
        {
            if (State != TransactionState.New)
                throw new InvalidOperationException($"A transaction at state '{State}' cannot be set as '{TransactionState.PendingUpload}'");

            // Transition
            SetState(TransactionState.PendingUpload);
        }

        /// <summary>
        /// False when the subtype returns no list; otherwise true only if the current state is
        /// listed.
        /// </summary>
        public bool CanBeDeleted()
        {
            return GetStatesWhereDeletionPermitted()?.Contains(State) ?? false;
        }

        public bool CanBeEdited()
        {
            return GetStatesWhereEditingPermitted()?.Contains(State) ?? false;
        }

        protected abstract IEnumerable<TransactionState> GetStatesWhereDeletionPermitted();
        protected abstract IEnumerable<TransactionState> GetStatesWhereEditingPermitted();

        /// <summary>
        /// Setting the current state again is a no-op with no check; any other target outside
        /// GetValidTransactionStates throws ArgumentException and leaves State unchanged.
        /// </summary>
        protected void SetState(TransactionState state)
        {
            if (state != State)  // No need to assign/validate the same state
            {
                if (!GetValidTransactionStates().Contains(state))
                    throw new ArgumentException($"Proposed state '{state}' is not valid for a '{GetType().Name}' transaction");

                State = state;
            }
        }

        /// <summary>
        /// Every TransactionState value by default; a subtype can override this to restrict what
        /// SetState accepts.
        /// </summary>
        protected virtual IEnumerable<TransactionState> GetValidTransactionStates()
        {
            return Enum.GetValues(typeof(TransactionState)).Cast<TransactionState>();
        }
        #endregion
        #region Misc gubbins
        /// <summary>
        /// Local and Unspecified kinds throw ArgumentException, e.g. "DateTime value 'posted' MUST
        /// be Utc"; assignDate runs only after the check passes, so a rejected value is never
        /// stored.
        /// </summary>
        protected void ValidateAndAssignUTCDateTime(DateTime value, string argumentName, Action assignDate)
        {
            if (value.Kind != DateTimeKind.Utc)
            {
                string argName = string.IsNullOrWhiteSpace(argumentName) ? string.Empty : $" '{argumentName}'";
                throw new ArgumentException($"DateTime value{argName} MUST be Utc");
            }

            assignDate();
        }

        /// <summary>
        /// Anything Guid.TryParse accepts passes, the braces form included, and the original string
        /// is stored unchanged; blank or unparsable input throws ArgumentException before
        /// assignValue runs.
        /// </summary>
        protected void ValidateAndAssignGuidBasedId(string idValue, string argumentName, Action assignValue)
        {
            if (string.IsNullOrWhiteSpace(idValue) || !Guid.TryParse(idValue, out Guid _))
            {
                string argName = string.IsNullOrWhiteSpace(argumentName) ? string.Empty : $" '{argumentName}'";
                throw new ArgumentException($"Value{argName} MUST be a valid Guid");
            }

            assignValue();
        }
        #endregion

        #region Privates

        private TransactionValidator _validator;
        /// <summary>
        /// _schema doubles as the already-initialized marker checked by Initialize.
        /// </summary>
        private ITransactionSchema _schema;
        private TransactionSchemaMetadata _globalSchema;
        private Customer _customer;
        private Supplier _supplier;
        private BankAccount _bankAccount;

        private void AssignImage(byte[] imageBytes)
        {
            if (imageBytes == null || imageBytes.Length == 0)
                throw new ArgumentNullException(nameof(imageBytes));

            ImageBytes = imageBytes;
        }

        /// <summary>
        /// The same two states LedgerTransaction allows for editing, but fixed here, independent of
        /// GetStatesWhereEditingPermitted.
        /// </summary>
        private bool CanBeEditedForResubmission => State == TransactionState.PendingUpload
                                                || State == TransactionState.Rejected;
        #endregion
    }
}

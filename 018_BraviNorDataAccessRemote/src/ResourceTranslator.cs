/*
 * Converts objects from the RalreTia resource service into the local BraviNor model types, and
 * turns transaction schema metadata into per-field SchemaMetadata rules. Each collection overload
 * hands its input and a small mapping delegate to one generic helper. The helper builds each model
 * on a thread-pool task, fills the fields every resource shares (id, timestamps marked as UTC,
 * extension properties, schema, and code/description for coded types), then runs the delegate for
 * the type-specific fields. No state is kept between calls, so the methods can be called in any
 * order and from several callers at once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using BraviNor.DataAccess.Remote.Resource.Interfaces;
using BraviNor.Model;
using BraviNor.Model.Resource;
using Company = BraviNor.Model.Resource.Company;
using BraviNor.Model.Resource.Metadata;
using BraviNor.Common.ExtensionMethods;

using MetadataBase = RalreTia.Services.Resource.Core.Model.MetaData;


namespace BraviNor.DataAccess.Remote
{
    public class ResourceTranslator : IResourceTranslator
    {
        /// <summary>
        /// Copies each of the twelve transaction fields into a SchemaMetadata of the same name, so
        /// the result exposes validation rules (required, length, pattern, allowed values) per
        /// field.
        /// </summary>
        public TransactionSchemaMetadata TranslateToTransactionSchema(RalreTia.Services.Resource.Model.MetaData.Transaction transactionMetadata)
        {
            return new TransactionSchemaMetadata()
            {
                AccountId = TransformPrimitiveMetaProperty(transactionMetadata.AccountId),
                CostId = TransformPrimitiveMetaProperty(transactionMetadata.CostId),
                Currency = TransformPrimitiveMetaProperty(transactionMetadata.Currency),
                Date = TransformPrimitiveMetaProperty(transactionMetadata.Date),
                Description = TransformPrimitiveMetaProperty(transactionMetadata.Description),
                DivisionId = TransformPrimitiveMetaProperty(transactionMetadata.DivisionId),
                DueDate = TransformPrimitiveMetaProperty(transactionMetadata.DueDate),
                LinkId = TransformPrimitiveMetaProperty(transactionMetadata.LinkId),
                ProjectId = TransformPrimitiveMetaProperty(transactionMetadata.ProjectId),
                Reference = TransformPrimitiveMetaProperty(transactionMetadata.Reference),
                Status = TransformPrimitiveMetaProperty(transactionMetadata.Status),
                Type = TransformPrimitiveMetaProperty(transactionMetadata.Type)
            };
        }

        /// <summary>
        /// Settings carry only domain, name and value beyond the shared fields, so the delegate
        /// copies those three as they are.
        /// </summary>
        public async Task<IEnumerable<Setting>> TranslateToModel(IEnumerable<RalreTia.Services.Resource.Core.Model.Setting> resources)
        {
            return await TranslateResourcesToModel<Setting, RalreTia.Services.Resource.Core.Model.Setting>(resources, delegate (Setting model, RalreTia.Services.Resource.Core.Model.Setting resource) {
                model.Domain = resource.Domain;
                model.Name = resource.Name;
                model.Value = resource.Value;
            });
        }

        public async Task<IEnumerable<Company>> TranslateToModel(IEnumerable<RalreTia.Services.Resource.Model.Company> resources)
        {
            return await TranslateResourcesToModel<Company, RalreTia.Services.Resource.Model.Company>(resources, delegate (Company model, RalreTia.Services.Resource.Model.Company resource) {
                model.Name = resource.Name;
                model.BaseCurrency = resource.BaseCurrency;
            });
        }

        public async Task<IEnumerable<Customer>> TranslateToModel(IEnumerable<RalreTia.Services.Resource.Model.Customer> resources) 
        {
            return await TranslateResourcesToModel<Customer, RalreTia.Services.Resource.Model.Customer>(resources, delegate (Customer model, RalreTia.Services.Resource.Model.Customer resource) {
                // The ?. chain makes a null Financial or a null currency count as blank. In that
                // case model.Financial is left as the constructor made it, instead of holding an
                // empty currency.
                if (!String.IsNullOrWhiteSpace(resource?.Financial?.Currency))
                {
                    model.Financial = new Financial()
                    {
                        Currency = resource.Financial.Currency
                    };
                }

                // Only a non-null Active is written, and it goes into the model's existing Status
                // object rather than replacing it. A null Status or null Active leaves the model's
                // value untouched.
                if (resource.Status != null && resource.Status.Active != null)
                {
                    model.Status.Active = resource.Status.Active;
                }
            });
        }

        /// <summary>
        /// Suppliers follow the same currency and status rules as customers.
        /// </summary>
        public async Task<IEnumerable<Supplier>> TranslateToModel(IEnumerable<RalreTia.Services.Resource.Model.Supplier> resources) {
            return await TranslateResourcesToModel<Supplier, RalreTia.Services.Resource.Model.Supplier>(resources, delegate (Supplier model, RalreTia.Services.Resource.Model.Supplier resource) {
                if (!String.IsNullOrWhiteSpace(resource?.Financial?.Currency))
                {
                    model.Financial = new Financial()
                    {
                        Currency = resource.Financial.Currency
                    };
                }
                if (resource.Status != null && resource.Status.Active != null)
                {
                    model.Status.Active = resource.Status.Active;
                }
            });
        }

        /// <summary>
        /// Accounts add only parent account and currency; code and description are filled by the
        /// shared helper when both types are coded.
        /// </summary>
        public async Task<IEnumerable<Account>> TranslateToModel(IEnumerable<RalreTia.Services.Resource.Model.Account> resources) {
            return await TranslateResourcesToModel<Account, RalreTia.Services.Resource.Model.Account>(resources, delegate (Account model, RalreTia.Services.Resource.Model.Account resource) {
                MapDescendantAccountFields(model, resource);
            });
        }

        public async Task<IEnumerable<BankAccount>> TranslateToModel(IEnumerable<RalreTia.Services.Resource.Model.Bank> resources) { 
            return await TranslateResourcesToModel<BankAccount, RalreTia.Services.Resource.Model.Bank>(resources, delegate (BankAccount model, RalreTia.Services.Resource.Model.Bank resource) {
                MapDescendantAccountFields(model, resource);

                // The remote type is matched to BankAccountType through its ToString text. A value
                // that fails to parse leaves model.Type at its default instead of throwing.
                if (Enum.TryParse(resource.Type.ToString(), out BankAccount.BankAccountType parsedType))
                {
                    model.Type = parsedType;
                }
            });
        }

        public async Task<IEnumerable<Division>> TranslateToModel(IEnumerable<RalreTia.Services.Resource.Model.Division> resources) { 
            return await TranslateResourcesToModel<Division, RalreTia.Services.Resource.Model.Division>(resources, delegate (Division model, RalreTia.Services.Resource.Model.Division resource) {
                model.ParentDivisionId = resource.ParentDivisionId;
            });
        }

        public async Task<IEnumerable<Project>> TranslateToModel(IEnumerable<RalreTia.Services.Resource.Model.Project> resources) { 
            return await TranslateResourcesToModel<Project, RalreTia.Services.Resource.Model.Project>(resources, delegate (Project model, RalreTia.Services.Resource.Model.Project resource) {
                model.Status = resource.Status;
            });
        }

        public async Task<IEnumerable<CostCategory>> TranslateToModel(IEnumerable<RalreTia.Services.Resource.Model.Cost> resources) { 
            return await TranslateResourcesToModel<CostCategory, RalreTia.Services.Resource.Model.Cost>(resources, delegate (CostCategory model, RalreTia.Services.Resource.Model.Cost resource) {
                model.Type = resource.Type;
            });
        }

        public async Task<IEnumerable<TaxCode>> TranslateToModel(IEnumerable<RalreTia.Services.Resource.Model.Tax> resources) { 
            return await TranslateResourcesToModel<TaxCode, RalreTia.Services.Resource.Model.Tax>(resources, delegate (TaxCode model, RalreTia.Services.Resource.Model.Tax resource) {
                // A null rate leaves model.Rate unset.
                if (resource.Rate.HasValue)
                {
                    // round decimal to 4 places or we may wind up with very long floats
                    model.Rate = decimal.Parse(resource.Rate.Value.ToString("0.####"));
                }
                model.ParentId = resource.ParentId;
            });
        }

        public async Task<IEnumerable<VerbResponse>> TranslateToModel(IEnumerable<RalreTia.Services.Resource.Model.VerbResponse> resources)
        {
           return await TranslateResourcesToModel<VerbResponse, RalreTia.Services.Resource.Model.VerbResponse>(resources, delegate (VerbResponse model, RalreTia.Services.Resource.Model.VerbResponse resource) {
               MapDescendantVerbFields(model, resource);

                // The state is converted through its text, as the bank account type is. A missing
                // or unparsable state leaves model.State unchanged.
                if(resource.State.HasValue)
                {
                    if(Enum.TryParse(resource.State.ToString(), out VerbResponse.VerbResponseState parsedState)) {
                        model.State = parsedState;
                    }
                }

                // A null or empty message list leaves model.Messages as the model was constructed,
                // rather than setting an empty list.
                if(resource.Messages != null && resource.Messages.Count > 0)
                {
                    var messages = new List<VerbResponse.VerbResponseMessage>();

                    foreach(var message in resource.Messages)
                    {
                        // A context object is built for every message, even when message.Context
                        // is null; its Code, Data and StatusCode are then null.
                        var context = new VerbResponse.VerbResponseContext()
                        {
                            Code = message.Context?.Code,
                            Data = message.Context?.Data,
                            StatusCode = message.Context?.StatusCode
                        };

                        messages.Add(new VerbResponse.VerbResponseMessage() { 
                            Message = message.Message,
                            LinkId = message.LinkId,
                            Context = context
                        });
                    }

                    model.Messages = messages;
                }
           });
        }

        /// <summary>
        /// Shared by the Account and BankAccount overloads. It lets a Bank resource fill the
        /// account fields it inherits before the bank-specific type is set.
        /// </summary>
        private void MapDescendantAccountFields(Account model, RalreTia.Services.Resource.Model.Account resource)
        {
            model.ParentAccountId = resource.ParentAccountId;
            model.Currency = resource.Currency;
        }

        /// <summary>
        /// Copies the fields common to verb resources; the VerbResponse overload calls it before
        /// mapping state and messages.
        /// </summary>
        private void MapDescendantVerbFields(VerbResourceBase model, RalreTia.Services.Resource.Core.Model.VerbBase resource)
        {
            model.UserId = resource.UserId;
            model.ClientId = resource.ClientId;
            model.Verb = resource.Verb;
            model.Payload = resource.Payload;
        }

        /// <summary>
        /// Every resource is translated on its own Task.Run, and Task.WhenAll gathers the models
        /// into an array in the same order as the input. If any mapping throws, the awaited WhenAll
        /// rethrows and no partial list is returned. Empty input yields an empty array.
        /// </summary>
        private async Task<IEnumerable<TLocalModel>> TranslateResourcesToModel<TLocalModel, TResource>(IEnumerable<TResource> resources, Action<TLocalModel, TResource> mapDescendantProperties)
            where TLocalModel : ResourceBase, new()
            where TResource : RalreTia.Services.Resource.Core.Model.ModelBase, new()
        {
            var translatedModels = await Task.WhenAll(resources.Select(resource => Task.Run(() => TranslateResourceToModel<TLocalModel, TResource>(resource, mapDescendantProperties))));

            // Counts the input again and compares it with the number of translated models; a
            // mismatch raises a general Exception.
            if (resources.Count() != translatedModels.Count())
            {
                throw new System.Exception("Failed to transform all entities");
            }

            return translatedModels;
        }

        private TLocalModel TranslateResourceToModel<TLocalModel, TResource>(TResource resource, Action<TLocalModel, TResource> mapDescendantProperties) 
            where TLocalModel : ResourceBase, new() 
            where TResource : RalreTia.Services.Resource.Core.Model.ModelBase, new()
        {
            // The new() constraint is what lets one helper create any model type.
            var model = new TLocalModel();

            // The timestamps are marked as UTC without any shift; see GetUtcDate.
            model.Created = GetUtcDate(resource.Created);
            model.Id = resource.Id;
            model.LastModified = GetUtcDate(resource.LastModified);
            // Extension properties are passed through raw; their parsing is left to the model.
            model.ExtensionPropertiesRaw = resource.ExtensionProperties;
            model.Schema = resource.Schema;

            // Code and description are copied only when both the model and the resource are coded
            // types. For other pairs this step is skipped with no error.
            if (model is CodedResourceBase && resource is RalreTia.Services.Resource.Model.CodeBase)
            {
                MapCodedResourcePropertiesToModel(model as CodedResourceBase, resource as RalreTia.Services.Resource.Model.CodeBase);
            }

            // The type-specific delegate runs last, so it can override any shared field set above.
            // A null delegate is skipped.
            mapDescendantProperties?.Invoke(model, resource);

            return model;
        }

        private void MapCodedResourcePropertiesToModel(CodedResourceBase model, RalreTia.Services.Resource.Model.CodeBase resource)
        {
            if (model == null)
            {
                throw new ArgumentNullException(nameof(model));
            }

            if (resource == null)
            {
                throw new ArgumentNullException(nameof(resource));
            }

            model.Code = resource.Code;
            model.Description = resource.Description;
        }

        /// <summary>
        /// The result always has a PossibleValues list, empty when the source has none, so callers
        /// can enumerate it without a null check.
        /// </summary>
        private SchemaMetadata TransformPrimitiveMetaProperty(MetadataBase.PrimitiveMetaProperty metaProperty)
        {
            return new SchemaMetadata()
            {
                IsRequired = metaProperty.IsRequired,
                MaxLength = metaProperty.MaxLength,
                Pattern = metaProperty.Pattern,
                PossibleValues = TransformMetaPropertyPossibleValues(metaProperty)
            };
        }

        private IEnumerable<string> TransformMetaPropertyPossibleValues(MetadataBase.PrimitiveMetaProperty metaProperty)
        {
            var result = new List<string>();

            if (metaProperty?.PossibleValues != null)
            {
                // Each allowed value is stored as its ToString text, so typed values, for example
                // enum members or numbers, reach the model as strings.
                metaProperty.PossibleValues.ForEach(possibleValue => { result.Add(possibleValue.ToString()); });
            }

            return result;
        }

        /// <summary>
        /// DateTime.SpecifyKind only relabels the value and does not convert it. For example, 10:00
        /// with Local or Unspecified kind becomes 10:00 UTC, with no time-zone offset applied.
        /// Values already marked UTC are returned unchanged.
        /// </summary>
        private DateTime GetUtcDate(DateTime dateTime)
        {
            if (dateTime.Kind != DateTimeKind.Utc)
            {
                return DateTime.SpecifyKind(dateTime, DateTimeKind.Utc);
            }
            return dateTime;
        }
    }
}

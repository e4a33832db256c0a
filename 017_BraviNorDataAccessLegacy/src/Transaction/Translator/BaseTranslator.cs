/*
 * Implements IActivityItemTranslator by converting an ActivityItem with a loosely typed
 * BaseLegacyTransaction payload into one typed as TActivityItemPayload. The typed item is then
 * passed to the subclass's PerformActivityItemTranslation. Any failure after the initial payload
 * check is wrapped in an ApplicationException naming the payload type. Also holds the resolvers
 * every translator shares for state, group identifier, image file name, dates, coded resources and
 * bank accounts. MarshallDateToUtc is the common date step.
 */
using System;
using BraviNor.Model.Transaction;
using BraviNor.Model.Resource;
using BraviNor.DataAccess.Legacy.LegacyModel;
using static BraviNor.Model.Company;

namespace BraviNor.DataAccess.Legacy.Transaction.Translator
{
    public abstract class BaseTranslator<TTransaction, TActivityItemPayload> : IActivityItemTranslator
        where TTransaction : TransactionBase
        where TActivityItemPayload : LegacyModel.Transaction.BaseLegacyTransaction
    {
        protected abstract TTransaction PerformActivityItemTranslation(ActivityItem<TActivityItemPayload> activityItem);

        /// <summary>
        /// A missing activity or payload throws ArgumentException before the try block, so it
        /// reaches the caller unwrapped; later failures come back wrapped, with the original as
        /// InnerException.
        /// </summary>
        public TransactionBase TranslateActivityItem(ActivityItem<LegacyModel.Transaction.BaseLegacyTransaction> activityItem)
        {
            if (activityItem?.Payload == null)
            {
                throw new ArgumentException("ActivityItem must be supplied with a valid payload", nameof(activityItem));
            }

            try
            {
                var typedActivity = ConvertToTypedActivity(activityItem);
                return PerformActivityItemTranslation(typedActivity);
            }
            catch (Exception exception)
            {
                throw new ApplicationException($"Failed to translate '{typeof(TActivityItemPayload).Name}' activity item", exception);
            }
        }

        /// <summary>
        /// Copies each envelope field by hand, so a field added to ActivityItem must also be added
        /// here or it is lost in translation.
        /// </summary>
        private ActivityItem<TActivityItemPayload> ConvertToTypedActivity(ActivityItem<LegacyModel.Transaction.BaseLegacyTransaction> activityItem)
        {
            if (activityItem?.Payload == null)
            {
                throw new ArgumentNullException(nameof(activityItem), "ActivityItem must be supplied with a valid payload");
            }

            try
            {
                var result = new ActivityItem<TActivityItemPayload>()
                {
                    ID = activityItem.ID,
                    Company = activityItem.Company,
                    Ref = activityItem.Ref,
                    Image = activityItem.Image,
                    State = activityItem.State,
                    Status = activityItem.Status,
                    ErrorMessage = activityItem.ErrorMessage,
                    CreatedDate = activityItem.CreatedDate,
                    LastModifiedDate = activityItem.LastModifiedDate,
                };

                // The as cast yields null for a payload of another type, which throws here, is
                // wrapped below and wrapped again by TranslateActivityItem, so a wrong payload
                // type reports nested ApplicationExceptions.
                result.Payload = activityItem.Payload as TActivityItemPayload ?? throw new ApplicationException("Failed to transform Payload");
                return result;
            }
            catch (Exception exception)
            {
                throw new ApplicationException($"Conversion to typed activity failed", exception);
            }
        }

        /// <summary>
        /// Enum.TryParse is case-sensitive, so 'Failed' maps to Rejected but 'failed' does not
        /// parse; blank, unparseable or unmapped states all fall through to Completed, which
        /// ResolvePostedDate and ResolveErrorMessages rely on.
        /// </summary>
        protected TransactionState ResolveTransactionState(ActivityItem<TActivityItemPayload> activity)
        {
            ActivityState activityState;
            if (!String.IsNullOrWhiteSpace(activity?.State) && Enum.TryParse<ActivityState>(activity.State, out activityState))
            {
                switch (activityState)
                {
                    case ActivityState.Failed:
                        return TransactionState.Rejected;
                    case ActivityState.PendingNotSent:
                        return TransactionState.PendingUpload;
                    case ActivityState.PendingSent:
                        return TransactionState.Uploaded;
                    case ActivityState.Posted:
                        return TransactionState.Completed;
                }
            }

            // Default render state to posted if we cannot be more specific
            return TransactionState.Completed;
        }

        /// <summary>
        /// The group id is required and throws when missing; the company name is optional and falls
        /// back to the placeholder text.
        /// </summary>
        protected MicrosoftGroupIdentifier ResolveGroupIdentifier(ActivityItem<TActivityItemPayload> activity)
        {
            if (String.IsNullOrWhiteSpace(activity?.Payload?.Company?.groupId))
            {
                throw new ApplicationException("ActivityItem is missing group identifier");
            }

            return new MicrosoftGroupIdentifier(activity.Payload.Company.groupId, String.IsNullOrWhiteSpace(activity.Company) ? "<Could Not Resolve>" : activity.Company);
        }

        protected String ResolveImageFileName(ActivityItem<TActivityItemPayload> activity)
        {
            if (String.IsNullOrWhiteSpace(activity?.ID))
            {
                throw new ApplicationException("Could not determine image file name");
            }

            return activity.ID.Trim();
        }

        protected DateTime ResolveCreatedDate(ActivityItem<TActivityItemPayload> activity)
        {
            // Relabels CreatedDate as UTC without converting it, so the clock time is kept as
            // stored.
            return MarshallDateToUtc(activity.CreatedDate);
        }

        protected DateTime? ResolvePostedDate(ActivityItem<TActivityItemPayload> activity)
        {
            // Only Completed activities get a posted date, including those whose state could not
            // be parsed, since they default to Completed.
            if (ResolveTransactionState(activity) != TransactionState.Completed)
            {
                return null;
            }

            // Takes the later of CreatedDate and LastModifiedDate by ticks and labels it UTC;
            // created at tick 100 and modified at tick 90 gives 100.
            return new DateTime(Math.Max(activity.CreatedDate.Ticks, activity.LastModifiedDate.Ticks), DateTimeKind.Utc);
        }

        /// <summary>
        /// Maps Code, Id and the name without its code prefix onto a new TCodedResource, with
        /// Created set to DateTime.MinValue labelled UTC; a null legacy resource gives null.
        /// </summary>
        protected TCodedResource ResolveCodedResource<TCodedResource>(ContractBase legacyResource) where TCodedResource : CodedResourceBase, new()
        {
            if (legacyResource != null)
            {
                return new TCodedResource()
                {
                    Code = legacyResource.Code,
                    Created = MarshallDateToUtc(DateTime.MinValue), // temp, need to force a value as the API model enforces this
                    Description = legacyResource.GetNameWithoutCodePrefix(),
                    Id = legacyResource.Id
                };
            }

            return null;
        }

        /// <summary>
        /// Virtual so subclasses can change how bank accounts map; a null legacy resource gives
        /// null.
        /// </summary>
        protected virtual BankAccount ResolveBankAccountResource(ContractBase legacyResource)
        {
            var resource = legacyResource == null ? null : ResolveCodedResource<BankAccount>(legacyResource);
            if (resource == null)
            {
                return null;
            }

            // parse BankAccount type; an unknown type is left null
            resource.Type = Enum.TryParse<BankAccount.BankAccountType>(legacyResource.Type, out var bankAccountType)
                    ? bankAccountType
                    : (BankAccount.BankAccountType?)null;

            return resource;
        }

        protected DateTime MarshallDateToUtc(DateTime dateTime)
        {
            // DateTime.SpecifyKind changes only the Kind, so a local or unspecified 09:00 becomes
            // 09:00 UTC rather than being shifted by any offset.
            return dateTime.Kind == DateTimeKind.Utc ? dateTime : DateTime.SpecifyKind(dateTime, DateTimeKind.Utc);
        }
    }
}

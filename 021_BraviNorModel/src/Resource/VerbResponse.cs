/*
 * Response to a verb request, holding a state and messages, that can be matched to a ledger
 * transaction. The match reads ids from the inherited Payload. The private TransactionIdentifier
 * property parses that payload on demand and caches the result, and OnPayloadChanged clears the
 * cache so the next match reads the new payload. A response is primary for a transaction when the
 * payload id equals its correlation id, and linked when the payload originator id does.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using BraviNor.Model.Transaction;

namespace BraviNor.Model.Resource
{
    public class VerbResponse : VerbResourceBase
    {
        /// <summary>
        /// Values start at 1, so an uninitialized 0 matches no member. An absent state is
        /// represented by the nullable property instead.
        /// </summary>
        public enum VerbResponseState
        {
            [EnumMember(Value = "Success")]
            Success = 1,
            [EnumMember(Value = "Failure")]
            Failure = 2,
            [EnumMember(Value = "Unknown")]
            Unknown = 3
        }

        public class VerbResponseMessage
        {
            [JsonProperty("message")]
            public string Message { get; set; }

            [JsonProperty("linkId")]
            public string LinkId { get; set; }

            [JsonProperty("context")]
            public VerbResponseContext Context { get; set; } = new VerbResponseContext();
        }

        public class VerbResponseContext
        {
            [JsonProperty("statusCode")]
            public string StatusCode { get; set; }

            [JsonProperty("code")]
            public string Code { get; set; }

            [JsonProperty("data")]
            public string Data { get; set; }
        }

        public class TransactionPayloadIdentifier
        {
            [JsonProperty("id")]
            public string Id { get; set; }

            [JsonProperty("originatorType")]
            public string OriginatorType { get; set; }

            [JsonProperty("originatorId")]
            public string OriginatorId { get; set; }
        }

        [JsonProperty("state")]
        public VerbResponseState? State { get; set; }

        /// <summary>
        /// Cache for TransactionIdentifier. Null means not yet parsed, not eligible for parsing, or
        /// parsing failed.
        /// </summary>
        private TransactionPayloadIdentifier _transactionIdentifier;

        [JsonProperty("messages")]
        public IEnumerable<VerbResponseMessage> Messages { get; set; } = new List<VerbResponseMessage>();

        public bool IsPrimaryResponseForTransaction(LedgerTransaction transaction)
        {
            if (transaction == null)
            {
                throw new ArgumentNullException(nameof(transaction));
            }
            
            // Needs a non-blank payload id, then compares case-sensitively with invariant culture.
            // For example, payload {"id":"abc"} matches CorrelationId "abc" but not "ABC".
            return !string.IsNullOrWhiteSpace(TransactionIdentifier?.Id) && transaction.CorrelationId.Equals(TransactionIdentifier.Id, StringComparison.InvariantCulture);
        }

        public bool IsLinkedResponseForTransaction(LedgerTransaction transaction)
        {
            if (transaction == null)
            {
                throw new ArgumentNullException(nameof(transaction));
            }
            
            // Same comparison as the primary check, but against the payload's originatorId.
            return !string.IsNullOrWhiteSpace(TransactionIdentifier?.OriginatorId) && transaction.CorrelationId.Equals(TransactionIdentifier.OriginatorId, StringComparison.InvariantCulture);
        }

        public bool IsResponseForTransaction(LedgerTransaction transaction)
        {
            // The linked check runs only when the primary check fails.
            return IsPrimaryResponseForTransaction(transaction) || IsLinkedResponseForTransaction(transaction);
        }

        protected override void OnPayloadChanged()
        {
            // Clearing the cache makes the next TransactionIdentifier read parse the new Payload,
            // so matching uses the new payload's ids.
            _transactionIdentifier = null;
        }

        private TransactionPayloadIdentifier TransactionIdentifier
        {
            get
            {
                // Parses only for capture-post verbs with a non-blank payload. When the result
                // stays null, nothing is cached, so each later read tries again.
                if (_transactionIdentifier == null && IsCapturePostTransactionVerb && !string.IsNullOrWhiteSpace(Payload))
                {
                    try
                    {
                        _transactionIdentifier = JsonConvert.DeserializeObject<TransactionPayloadIdentifier>(Payload);
                    }
                    catch
                    {
                        // Failure to deserialize Payload to TransactionPayloadIdentifier isn't going to stop anything working - just the message linkage suffers slightly.                        
                    }
                }
                return _transactionIdentifier;
            }
        }
    }
}

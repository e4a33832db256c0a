/*
 * Bank account resource: an Account plus an optional type that stays null when absent, with enum
 * members numbered from 1.
 */
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace BraviNor.Model.Resource
{
    public class BankAccount : Account
    {
        [JsonProperty("type")]
        public BankAccountType? Type { get; set; }
        public enum BankAccountType
        {
            [EnumMember(Value = "Cheque")]
            Cheque = 1,
            [EnumMember(Value = "Cash")]
            Cash,
            [EnumMember(Value = "CreditCard")]
            CreditCard
        }
    }
}

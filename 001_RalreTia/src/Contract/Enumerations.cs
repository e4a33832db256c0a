/*
 * Verb and link type values that Json.NET writes and reads as lowercase strings taken from their
 * EnumMember values.
 */
namespace RalreTia.Contract
{
    using System.Runtime.Serialization;
    using Newtonsoft.Json;
    using Newtonsoft.Json.Converters;

    [JsonConverter(typeof(StringEnumConverter))]
    public enum VerbOperation
    {
        /// <summary>
        /// StringEnumConverter honours EnumMember, so PatchContact appears as "patchcontact" in
        /// JSON.
        /// </summary>
        [EnumMember(Value = "patchcontact")]
        PatchContact,

        [EnumMember(Value = "patchcustomer")]
        PatchCustomer,

        [EnumMember(Value = "patchsupplier")]
        PatchSupplier,

        [EnumMember(Value = "batch")]
        Batch,
    }

    [JsonConverter(typeof(StringEnumConverter))]
    public enum Link_Type
    {
        [EnumMember(Value = "customer")]
        Customer,

        [EnumMember(Value = "supplier")]
        Supplier,

    }
}

using Newtonsoft.Json;
using BraviNor.Model.Resource;
using System.Linq;

namespace BraviNor.Model.Transaction
{
    /// <summary>Distinct from an amount of tax, this is a tax code paired with the amount of tax
    /// </summary>
    public class TaxAmount
    {
        #region Construction
        /// <summary>
        /// Amount starts at 0 and Code at null, so an unfilled entry adds nothing to GrossTax.
        /// </summary>
        public TaxAmount()
        {
            Amount = 0;
        }
        #endregion

        #region Properties
        [JsonProperty("amount")]
        public float Amount { get; set; }

        [JsonProperty("code")]
        public TaxCode Code { get; set; }
        #endregion
    }
}

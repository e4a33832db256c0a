/*
 * Holds the ledger fields shared by legacy payloads that carry amounts. These are reference,
 * details, department, project, prefix and originator, plus a net figure with a main tax code and
 * five extra tax code and amount pairs.
 */
namespace BraviNor.DataAccess.Legacy.LegacyModel.Transaction
{
    public abstract class _TransactionBase : BaseLegacyTransaction
    {
        public virtual string Ref { get; set; }

        public virtual ContractDropDownEntity Department { get; set; }

        public virtual string Details { get; set; }

        /// <summary>
        /// Net, VAT and the TaxAmountAdd values are kept as strings, so turning them into numbers
        /// is left to the code that reads them.
        /// </summary>
        public virtual string Net { get; set; }

        public virtual ContractDropDownEntity TaxCode { get; set; }

        public virtual string VAT { get; set; }

        public virtual ContractDropDownEntity TaxCodeAdd1 { get; set; }

        public virtual string TaxAmountAdd1 { get; set; }

        public virtual ContractDropDownEntity TaxCodeAdd2 { get; set; }

        public virtual string TaxAmountAdd2 { get; set; }

        public virtual ContractDropDownEntity TaxCodeAdd3 { get; set; }

        public virtual string TaxAmountAdd3 { get; set; }

        public virtual ContractDropDownEntity TaxCodeAdd4 { get; set; }

        public virtual string TaxAmountAdd4 { get; set; }

        public virtual ContractDropDownEntity TaxCodeAdd5 { get; set; }

        public virtual string TaxAmountAdd5 { get; set; }

        public virtual string Prefix { get; set; }

        /// <summary>
        /// Unlike the other members, OriginatorType and OriginatorId are not virtual.
        /// </summary>
        public string OriginatorType { get; set; }

        public string OriginatorId { get; set; }

        public virtual ContractDropDownEntity Project { get; set; }
    }
}

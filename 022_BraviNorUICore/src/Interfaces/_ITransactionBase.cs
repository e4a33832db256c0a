using BraviNor.Model.Resource;
using BraviNor.UI.Core.Models;

namespace BraviNor.UI.Core.Interfaces
{
    /// <summary>
    /// This interface contains those UI (extended intelligence) properties
    /// that all the transaction intelligences (expense, customer payment etc)
    /// will have in common
    /// </summary>
    public interface _ITransactionBase : IBaseTransaction, IInputModel
    {
        // ////////// USER DEFINED PROPERTIES ////////// //
        string Ref { get; }
        /// <summary>
        /// Division carrying the department chosen for the transaction; every transaction type
        /// exposes it through this shared interface.
        /// </summary>
        Division Department { get; }
        string Details { get; }
        /// <summary>
        /// Net, VAT and Gross are held as strings, so callers parse them before doing any
        /// arithmetic.
        /// </summary>
        string Net { get; }
        TaxCode TaxCode { get; }
        string VAT { get; }
        string Gross { get; }

        // ////////// USER DEFINED ADDITIONAL /////////// //
        TaxCode TaxCodeAdd1 { get; set; }
        /// <summary>
        /// Each additional tax code is paired with the amount of the same number; slots 1 to 5 are
        /// the fixed maximum of extra taxes.
        /// </summary>
        string TaxAmountAdd1 { get; set; }

        TaxCode TaxCodeAdd2 { get; set; }
        string TaxAmountAdd2 { get; set; }

        TaxCode TaxCodeAdd3 { get; set; }
        string TaxAmountAdd3 { get; set; }

        TaxCode TaxCodeAdd4 { get; set; }
        string TaxAmountAdd4 { get; set; }

        TaxCode TaxCodeAdd5 { get; set; }
        string TaxAmountAdd5 { get; set; }

        // Every supported transaction type MUST have a Project
        Project Project { get; set; }
    }
}

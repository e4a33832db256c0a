using System.Collections.Generic;
using BraviNor.UI.Core.Extensions;

namespace BraviNor.UI.Core.Interfaces
{
    public interface IUICaptureTransaction
    {
        UICaptureTransactionType CaptureTransactionType { get; set; }
        /// <summary>
        /// This is a flags value, so one capture form can cover several payment kinds at once, such
        /// as bank and cash.
        /// </summary>
        UITransactionTypes TransationType { get; set; }
        bool Visible { get; set; }

        IUIField[] Fields { get; set; }

        IUIField GetField(string name);

        IUIField[] GetAvailableFields();

        bool IsFieldVisible(string name);

        // When creating UISchema object, we build the object based upon this string array of bank accounts
        string[] BankTypeFilters { get; set; }

        /// <summary>
        /// Nominal filters are pattern objects, unlike BankTypeFilters, which is a plain string
        /// array.
        /// </summary>
        IEnumerable<IUIPatternFilter> NominalAccountFilters { get; set; }

        /// <summary>
        /// Retrieves the field's displayname, field name if not found, empty string if field name is invalid/not found
        /// </summary>
        /// <returns>The field display name.</returns>
        /// <param name="name">Name.</param>
        string GetFieldDisplayName(string name);
    }
}

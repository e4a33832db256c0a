namespace BraviNor.Model.Transaction
{
    /// <summary>
    /// Enumeration of Field Names in the Transaction scenario known by Mobile Capture
    /// NOTE: Values in this enum <b>MUST</b> match schema definition is provided template
    /// </summary>
    public enum TransactionFieldName
    {
        /// <summary>
        /// Value 100 is unused; whatever matches these names elsewhere, keep the numbers stable.
        /// </summary>
        Account = 0,
        BankAccount = 10,
        Company = 20,
        ChequeNo = 30,
        Customer = 40,
        Date = 50,
        DatePaid = 60,
        Department = 70,
        Details = 80,
        DueDate = 90,        
        Net = 110,
        PayRef = 120,
        Paid = 130,        
        Prefix = 140,
        Project = 150,
        Ref = 160,
        Supplier = 170,
        TaxCode = 180,
        TaxCodeAdd1 = 190,
        TaxCodeAdd2 = 200,
        TaxCodeAdd3 = 210,
        TaxCodeAdd4 = 220,
        /// <summary>
        /// TransactionType and Company have no IFieldMetadata entry in ITransactionSchema.
        /// </summary>
        TransactionType = 230,
        VAT = 240
    }
}

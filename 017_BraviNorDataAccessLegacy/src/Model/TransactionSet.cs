namespace BraviNor.DataAccess.Legacy.Model
{
    /// <summary>
    /// The legacy activity items read from one stored transaction file, as the JSON text they were
    /// kept in; <see cref="Interfaces.ITransactionParser"/> turns it into transactions.
    /// </summary>
    public class TransactionSet
    {
        public TransactionSet(string legacyTransactionJson)
        {
            LegacyTransactionJson = legacyTransactionJson;
        }

        public string LegacyTransactionJson { get; }
    }
}

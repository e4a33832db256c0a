/*
 * Transaction states, with values spaced by ten in declaration order.
 */
namespace BraviNor.Model.Transaction
{
    public enum TransactionState
    {
        New = 0,
        PendingUpload = 10,
        Uploaded = 20,
        Rejected = 30,
        Completed = 40
    }
}

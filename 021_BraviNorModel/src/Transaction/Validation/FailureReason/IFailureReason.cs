/*
 * One validation failure: the field it concerns and a reason text.
 */
namespace BraviNor.Model.Transaction.Validation.FailureReason
{
    public interface IFailureReason
    {
        TransactionFieldName BoundField { get; }
        string Reason { get; }
    }
}

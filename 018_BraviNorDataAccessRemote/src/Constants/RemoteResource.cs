/*
 * Defines two string values, "first" and "second", for naming a transaction originator.
 */
namespace BraviNor.DataAccess.Remote.Constants
{
    public static class RemoteResource
    {
        public static class TransactionOriginator
        {
            public const string First = "first";
            public const string Second = "second";
        }
    }
}

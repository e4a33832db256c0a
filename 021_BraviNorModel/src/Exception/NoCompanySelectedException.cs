/*
 * Signals that a selected company was needed and none was set. The message is optional.
 */
namespace BraviNor.Model.Exception
{
    public class NoCompanySelectedException : System.ApplicationException
    {
        public NoCompanySelectedException(string message = null) : base(message)
        {
        }
    }
}

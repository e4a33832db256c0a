/*
 * Raised when no companies are found. The message is optional.
 */
namespace BraviNor.Model.Exception
{
    public class NoCompaniesFoundException : System.ApplicationException
    {
        public NoCompaniesFoundException(string message = null) : base(message)
        {
        }
    }
}

/*
 * Narrower form of the no-companies error, so catching the base type also catches this one.
 */
namespace BraviNor.Model.Exception
{
    public class NoCachedCompaniesFoundException : NoCompaniesFoundException
    {
        public NoCachedCompaniesFoundException(string message = null) : base(message)
        {
        }
    }
}

/*
 * Contract for asynchronously fetching a collection of companies for a given authentication
 * context.
 */
using BraviNor.Model;
using BraviNor.Model.Authentication;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace BraviNor.DataAccess.Remote.Interfaces
{
    public interface ICompanyProvider
    {
        Task<IEnumerable<Company>> GetCompaniesAsync(AuthenticationContext authContext);
    }
}

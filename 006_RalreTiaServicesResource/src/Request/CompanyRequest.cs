/*
 * Single Company request. Each Select overload calls the base and casts the result to
 * ICompanyRequest so calls keep the specific type.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using RalreTia.Services.Resource.Core;
using RalreTia.Services.Resource.Model;

namespace RalreTia.Services.Resource.Request
{
    public class CompanyRequest : QueryableEntityRequest<Company>, ICompanyRequest
    {
        public CompanyRequest(string identifier, IEntityClient client, QueryOptions options) : base(identifier, client, options)
        {
        }

        /// <summary>
        /// Hiding with new means a base-typed reference reaches the base Select. The as cast yields
        /// null when the base result is not an ICompanyRequest.
        /// </summary>
        public new ICompanyRequest Select(Expression<Func<Company, Company>> selectExpression)
        {
            return base.Select(selectExpression) as ICompanyRequest;
        }

        public new ICompanyRequest Select(params string[] field)
        {
            return base.Select(field) as ICompanyRequest;
        }

        public new ICompanyRequest Select(string fields)
        {
            return base.Select(fields) as ICompanyRequest;
        }

        public new ICompanyRequest Select(IEnumerable<string> fields)
        {
            return base.Select(fields) as ICompanyRequest;
        }
    }
}

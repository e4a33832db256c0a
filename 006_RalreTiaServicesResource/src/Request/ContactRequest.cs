using RalreTia.Services.Resource.Core;
using RalreTia.Services.Resource.Model;
using System;
using System.Collections.Generic;
using System.Linq.Expressions;

namespace RalreTia.Services.Resource.Request
{
    /// <summary>
    /// Request for a single contact that can narrow the returned fields.
    /// </summary>
    public class ContactRequest : QueryableEntityRequest<Contact>, IContactRequest
    {

        public ContactRequest(string identifier, IEntityClient client, QueryOptions options) : base(identifier, client, options)
        {
        }

        /// <summary>
        /// Each Select overload hides the base one, forwards to it, and casts the result with "as",
        /// which gives null when the type does not match.
        /// </summary>
        public new ICustomerRequest Select(Expression<Func<Contact, Contact>> selectExpression)
        {
            return base.Select(selectExpression) as ICustomerRequest;
        }

        public new ICustomerRequest Select(params string[] field)
        {
            return base.Select(field) as ICustomerRequest;
        }

        public new ICustomerRequest Select(string fields)
        {
            return base.Select(fields) as ICustomerRequest;
        }

        public new ICustomerRequest Select(IEnumerable<string> fields)
        {
            return base.Select(fields) as ICustomerRequest;
        }
    }
}

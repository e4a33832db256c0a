/*
 * Request for one contact by identifier that narrows the returned fields; it reuses the generic
 * queryable request and only retypes the Select results so calls can be chained on
 * IContactRequest.
 */
using RalreTia.Services.Resource.Core;
using RalreTia.Services.Resource.Model;
using System;
using System.Collections.Generic;
using System.Linq.Expressions;

namespace RalreTia.Services.Resource.Request
{
    public class ContactRequest : QueryableEntityRequest<Contact>, IContactRequest
    {

        public ContactRequest(string identifier, IEntityClient client, QueryOptions options) : base(identifier, client, options)
        {
        }

        /// <summary>
        /// Each Select overload hides the base one, forwards to it, and casts the result with "as".
        /// </summary>
        public new IContactRequest Select(Expression<Func<Contact, Contact>> selectExpression)
        {
            // If the base result does not implement IContactRequest, "as" gives null rather than
            // throwing, so a chained call on it would then fail with a null reference.
            return base.Select(selectExpression) as IContactRequest;
        }

        public new IContactRequest Select(params string[] field)
        {
            return base.Select(field) as IContactRequest;
        }

        public new IContactRequest Select(string fields)
        {
            return base.Select(fields) as IContactRequest;
        }

        public new IContactRequest Select(IEnumerable<string> fields)
        {
            return base.Select(fields) as IContactRequest;
        }
    }
}

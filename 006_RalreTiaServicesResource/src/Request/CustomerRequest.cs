/*
 * Single-customer request that inherits querying from the generic base and retypes each Select
 * result to ICustomerRequest so calls can be chained.
 */
using RalreTia.Services.Resource.Core;
using RalreTia.Services.Resource.Model;
using System;
using System.Collections.Generic;
using System.Linq.Expressions;

namespace RalreTia.Services.Resource.Request
{
    public class CustomerRequest : QueryableEntityRequest<Customer>, ICustomerRequest
    {
        public CustomerRequest(string identifier, IEntityClient client, QueryOptions options) : base(identifier, client, options)
        {
        }

		public new ICustomerRequest Select(Expression<Func<Customer, Customer>> selectExpression)
		{
			// Each overload forwards to the base and casts with "as", so a result that is not an
			// ICustomerRequest becomes null instead of an exception.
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

/*
 * Request for one ChartOfAccounts entity. Its Select overloads forward to the base and narrow the
 * result to IChartOfAccountsRequest, so further calls chain on the specific interface.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using RalreTia.Services.Resource.Core;
using RalreTia.Services.Resource.Model;

namespace RalreTia.Services.Resource.Request
{
    public class ChartOfAccountsRequest : QueryableEntityRequest<ChartOfAccounts>, IChartOfAccountsRequest
    {
        public ChartOfAccountsRequest(string identifier, IEntityClient client, QueryOptions options) : base(identifier, client, options)
        {
        }

        /// <summary>
        /// These methods hide the base Select rather than override it, so a call through a
        /// base-typed reference runs the base version. The as cast yields null if the base returns
        /// an object without this interface.
        /// </summary>
        public new IChartOfAccountsRequest Select(Expression<Func<ChartOfAccounts, ChartOfAccounts>> selectExpression)
        {
            return base.Select(selectExpression) as IChartOfAccountsRequest;
        }

        public new IChartOfAccountsRequest Select(params string[] field)
        {
            return base.Select(field) as IChartOfAccountsRequest;
        }

        public new IChartOfAccountsRequest Select(string fields)
        {
            return base.Select(fields) as IChartOfAccountsRequest;
        }

        public new IChartOfAccountsRequest Select(IEnumerable<string> fields)
        {
            return base.Select(fields) as IChartOfAccountsRequest;
        }
    }
}

/*
 * Notification-typed layer over the generic queryable collection request. The base class keeps the
 * query state and performs the fetch. This class turns fetched results into a
 * NotificationCollectionPage through CreatePage, and re-declares Filter, OrderBy, Select, Skip,
 * Take and GetAsync with new so that they return the Notification interfaces. Because they hide
 * rather than override, a call made through a base-typed reference runs the base member and
 * returns the base type.
 */
using RalreTia.Services.Resource.Core;
using RalreTia.Services.Resource.Core.Request;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;

namespace RalreTia.Services.Resource.Request
{
    using RalreTia.Services.Resource.Model;

    public class NotificationCollectionRequest : QueryableEntityCollectionRequest<Notification>, INotificationCollectionRequest
    {
        public NotificationCollectionRequest(IEntityClient client, QueryOptions options)
            : base(client, options)
        {
        }

        protected override ICollectionPage<Notification> CreatePage(IEnumerable<Notification> results)
        {
            // The sequence is enumerated once into a list, and the page is built from that list.
            var list = results.ToList();
            return new NotificationCollectionPage(list);
        }

        /// <summary>
        /// The base result is cast with as: any object that does not implement
        /// INotificationCollectionRequest turns into null instead of throwing, and the next chained
        /// call then meets a null.
        /// </summary>
        new public INotificationCollectionRequest Filter(Expression<Func<Notification, bool>> filterExpression)
        {
            return base.Filter(filterExpression) as INotificationCollectionRequest;
        }

        new public async Task<INotificationCollectionPage> GetAsync()
        {
            return (await base.GetAsync()) as INotificationCollectionPage;
        }

        /// <summary>
        /// The token is passed straight to the base fetch, and the resulting page is cast with as,
        /// so it is null if it does not implement INotificationCollectionPage.
        /// </summary>
        new public async Task<INotificationCollectionPage> GetAsync(CancellationToken cancellationToken)
        {
            return (await base.GetAsync(cancellationToken)) as INotificationCollectionPage;
        }

        new public INotificationCollectionRequest OrderBy(Expression<Func<Notification, object>> orderByExpression, OrderByDirection direction)
        {
            return base.OrderBy(orderByExpression, direction) as INotificationCollectionRequest;
        }

        new public INotificationCollectionRequest Select(Expression<Func<Notification, Notification>> selectExpression)
        {
            return base.Select(selectExpression) as INotificationCollectionRequest;
        }

        new public INotificationCollectionRequest Select(params string[] field)
        {
            return base.Select(field) as INotificationCollectionRequest;
        }

        new public INotificationCollectionRequest Select(IEnumerable<string> fields)
        {
            return base.Select(fields) as INotificationCollectionRequest;
        }

        new public INotificationCollectionRequest Select(string fields)
        {
            return base.Select(fields) as INotificationCollectionRequest;
        }

        new public INotificationCollectionRequest Skip(int value)
        {
            return base.Skip(value) as INotificationCollectionRequest;
        }

        new public INotificationCollectionRequest Take(int value)
        {
            return base.Take(value) as INotificationCollectionRequest;
        }
    }
}

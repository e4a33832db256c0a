/*
 * Holds two five-day default cache expiry spans, one for service clients and one for service
 * client providers.
 */
using System;

namespace BraviNor.DataAccess.Remote.Constants
{
    public static class Common
    {
        public static class ServiceClientFactory
        {
            public static readonly TimeSpan DefaultServiceClientCacheExpiry = TimeSpan.FromDays(5);
            public static readonly TimeSpan DefaultServiceClientProviderCacheExpiry =  TimeSpan.FromDays(5);
        }
    }
}

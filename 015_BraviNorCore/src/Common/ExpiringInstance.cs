/*
 * Holds a reference that stops being handed out once a fixed span has passed since construction.
 * Reading HasExpired drops the reference on the first expired read, so GetInstance returns null
 * from then on.
 */
using System;

namespace BraviNor.Core.Common
{
    public class ExpiringInstance<TInstance> where TInstance : class
    {
        private TInstance _instance;
        private DateTime _created;
        private readonly TimeSpan _expiration;

        public ExpiringInstance(TInstance instance, TimeSpan expiration)
        {
            _instance = instance ?? throw new ArgumentNullException(nameof(instance));

            _expiration = expiration;
            _created = DateTime.UtcNow;
        }

        public bool HasExpired
        {
            get
            {
                // Strictly less than, so at exactly the expiry moment the instance is still live;
                // a zero span expires on any later tick.
                var hasExpired = _created.Add(_expiration) < DateTime.UtcNow;

                if (hasExpired && _instance != null)
                {
                    DestroyInstance();
                }

                return hasExpired;
            }
        }

        private void DestroyInstance()
        {
            _instance = null;
        }

        public TInstance GetInstance()
        {
            if (!HasExpired)
            {
                return _instance;
            }

            return null;
        }
    }
}

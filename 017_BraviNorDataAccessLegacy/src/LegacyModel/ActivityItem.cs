/*
 * Defines the legacy activity envelope, which wraps one typed transaction Payload in string and
 * date metadata fields. The file also defines a separate ActivityState enum that names four
 * states.
 */
using BraviNor.DataAccess.Legacy.LegacyModel.Transaction;
using System;

namespace BraviNor.DataAccess.Legacy.LegacyModel
{
    public enum ActivityState
    {
        Posted,
        PendingSent,
        PendingNotSent,
        Failed
    }

    /// <summary>
    /// T is limited to BaseLegacyTransaction subclasses, and translators receive the envelope as
    /// ActivityItem&lt;BaseLegacyTransaction&gt;.
    /// </summary>
    public class ActivityItem<T>
        where T : BaseLegacyTransaction
    {
        public string ID { get; set; }

        public string Company { get; set; }

        public string Ref { get; set; }

        public string Image { get; set; }

        public string State { get; set; }

        public string Status { get; set; }

        public string ErrorMessage { get; set; }

        public DateTime CreatedDate { get; set; }

        public DateTime LastModifiedDate { get; set; }

        public T Payload { get; set; }
    }
}

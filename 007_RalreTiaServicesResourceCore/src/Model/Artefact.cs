/*
 * Artefact holds a named binary payload with an optional transaction type, and ToString turns the
 * two into a relative path.
 */
using System;
using System.IO;

namespace RalreTia.Services.Resource.Core.Model
{
    public class Artefact
    {
        public Artefact() { }

        public string Id { get; internal set; }

        public string Name { get; set; }

        public byte[] Content { get; set; }

        public string TransactionType { get; set; }

        public DateTime? CreatedDateTime { get; internal set; }
        public DateTime? LastModifiedDateTime { get; internal set; }

        public override string ToString()
        {
            if (string.IsNullOrEmpty(Name))
            {
                throw new System.ArgumentNullException(nameof(Name));
            }

            // For TransactionType "orders" and Name "a.xml" this gives orders/a.xml using the
            // platform's path separator; an empty type gives just a.xml.
            return string.IsNullOrEmpty(TransactionType) ? Name : Path.Combine(TransactionType, Name);
        }
    }
}

/*
 * Common base for resources: an id, schema name and raw extension text, plus created and modified
 * timestamps. Both timestamps start at tick zero marked as UTC, and both setters pass through
 * AssignUtcDate, so the stored values always carry DateTimeKind.Utc whatever Kind the caller or
 * the JSON reader supplied.
 */
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace BraviNor.Model.Resource
{
    public abstract class ResourceBase
    {
        protected readonly DateTime _MinValueUtc = new DateTime(0L, DateTimeKind.Utc);
        private DateTime _created;
        private DateTime _modified;
        protected ResourceBase()
        {
            Created = _MinValueUtc;
            LastModified = _MinValueUtc;
        }
        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("created")]
        public DateTime Created
        {
            get => _created;
            set => AssignUtcDate(value, (DateTime utcDate) => { _created = utcDate; });
        }
        
        [JsonProperty("lastModified")]
        public DateTime LastModified 
        {
            get => _modified;
            set => AssignUtcDate(value, (DateTime utcDate) => { _modified = utcDate; });
        }

        [JsonProperty("extensionPropertiesRaw")]
        public string ExtensionPropertiesRaw { get; set; }

        [JsonProperty("schema")]
        public string Schema { get; set; }

        /// <summary>
        /// Only the Kind label changes, not the ticks: a value of 10:00 Local is stored as 10:00
        /// Utc, with no time-zone conversion applied.
        /// </summary>
        protected void AssignUtcDate(DateTime date, Action<DateTime> assignDate) 
            => assignDate(date.Kind == DateTimeKind.Utc
                    ? date
                    : DateTime.SpecifyKind(date, DateTimeKind.Utc));
    }
}

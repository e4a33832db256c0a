namespace RalreTia.Services.Storage.Table
{
    /// <summary>
    /// Basic entity for table storage
    /// </summary>
    public abstract class BaseEntity
    {
        /// <summary>
        /// Entity Id
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        /// ETag
        /// </summary>
        public string ETag
        {
            // Entity version tag, kept with the entity between a read and a later write.
            get;
            set;
        }
    }
}

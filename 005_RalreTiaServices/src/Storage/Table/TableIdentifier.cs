using RalreTia.Services.Storage.Table;

namespace RalreTia.Services.Storage.Table
{
    /// <summary>
    /// Pairs a partition with a table name to address one table; neither value is checked here.
    /// </summary>
    public class TableIdentifier
    {
        /// <summary>
        /// Partition refers to the top level directory/container
        /// </summary>
        public string Partition
        {
            get;
            set;
        }

        /// <summary>
        /// table name refers to the bottom most directory/container
        /// </summary>
        public string TableName
        {
            get;
            set;
        }

        #region Constructors

        /// <param name="partition"></param>
        /// <param name="tableName"></param>
        public TableIdentifier(string partition, string tableName)
        {
            Partition = partition;
            TableName = tableName;
        }

        /// <summary>
        /// Leaves both names null, so they must be set before the identifier is used.
        /// </summary>
        public TableIdentifier()
        {
        }

        #endregion
    }
}

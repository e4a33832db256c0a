using System;
using System.Collections.Generic;

namespace RalreTia.Services.Storage.Table
{
    /// <summary>
    /// Object containing limited query params
    /// </summary>
    public class Query
    {
        /// <summary>
        /// Select question properties
        /// </summary>
        public IList<string> Select { get; set; }

        /// <summary>
        /// Where clause
        /// </summary>
        public String Where { get; set; }

        /// <summary>
        /// Query constructor
        /// </summary>
        /// <param name="where"></param>
        /// <param name="select"></param>
        public Query(string where, IList<string> select = null)
        {
            // A null select is stored as given.
            Select = select;
            Where = where;
        }

        /// <summary>
        /// Parameterless constructor leaves Where and Select null.
        /// </summary>
        public Query()
        {

        }
    }
}

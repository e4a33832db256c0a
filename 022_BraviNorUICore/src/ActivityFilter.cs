using System;

namespace BraviNor.UI.Core
{
    /// <summary>
    /// What the activity list shows: entries in a state and created between two dates. Nothing is
    /// filtered while IsActive is false.
    /// </summary>
    public class ActivityFilter
    {
        public ActivityStateFilter ActivityStateFilter { get; set; }

        public DateTime StartDate { get; set; }

        public DateTime EndDate { get; set; }

        public bool IsActive { get; set; }

        /// <summary>
        /// A copy to edit, so the original stays as it is until the copy is handed back.
        /// </summary>
        public ActivityFilter Clone()
        {
            return (ActivityFilter)MemberwiseClone();
        }
    }
}

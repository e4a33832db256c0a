/*
 * A legacy company record with a display name and a group identifier.
 */
namespace BraviNor.DataAccess.Legacy.LegacyModel
{
    public class Company
    {
        public string Name { get; set; }

        public string groupId { get; set; }
    }
}

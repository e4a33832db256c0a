/*
 * Holds a schema extension id string and the 300-group limit that RequestBuilder passes as the Top
 * value of its group query.
 */
namespace BraviNor.DataAccess.Remote.Constants
{
    public static class Graph
    {
        public static class SchemaExtentionIds
        {
            public const string GroupDatasetMetadata = "extlri6wn9h_overdriveCompany";
        }

        public static class Group
        {
            public const int MaxSupportedGroupCount = 300;
        }
    }
}

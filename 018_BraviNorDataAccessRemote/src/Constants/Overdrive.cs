/*
 * Holds a base schema URI and the ImageOnly artefact type name.
 */
namespace BraviNor.DataAccess.Remote.Constants
{
    public static class Overdrive
    {
        public const string BaseSchemaUri = "https://schemas.capture-suite.example";
        public const string ImageOnlyArtefactType = "ImageOnly";
    }
}

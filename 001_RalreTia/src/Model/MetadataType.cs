/*
 * Kinds of metadata: company groups or roles.
 */
namespace RalreTia.Model
{
    public enum MetadataType
    {
        CompanyGroup,
        Role
    }
}

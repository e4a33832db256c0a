namespace BraviNor.UI.Core.Interfaces
{
    /// <summary>
    /// For example, with a hyphen delimiter, Bank-Main-01 splits into display name Bank and
    /// identifier Main-01.
    /// </summary>
    public interface IDropDownListEntity
    {
        // In the case of UI objects, the UI/UX must provide a display name FIRST and the identifier for the resource must be the second value
        // DisplayName-Identifier, only the first occurence of the delimiter is parsed as such.
        string GetEntityKeyValue();
    }
}

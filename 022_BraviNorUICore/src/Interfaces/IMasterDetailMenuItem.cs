/*
 * Read-only menu entry: a title, a path, an icon source and a flag marking web links.
 */
namespace BraviNor.UI.Core.Interfaces
{
    public interface IMasterDetailMenuItem
    {
        string Title { get; }
        string Path { get; }
        string IconSource { get; }
        bool WebLink { get; }
    }
}

using System;
using BraviNor.UI.Core.Interfaces;

namespace BraviNor.UI.Core.Models
{
    /// <summary>
    /// An entry of the side menu: a page of the app, or a web address (http or https) opened in the
    /// browser.
    /// </summary>
    public class MasterDetailMenuItem : IMasterDetailMenuItem
    {
        public MasterDetailMenuItem(string title, string path, string icon, bool left)
        {
            Title = title;
            Path = path;
            IconSource = icon;
            Left = left;
        }

        public string Title { get; }

        public string Path { get; }

        public string IconSource { get; }

        /// <summary>
        /// Whether the entry sits on the left of the menu.
        /// </summary>
        public bool Left { get; }

        public bool WebLink => Path != null
            && (Path.StartsWith("http://", StringComparison.OrdinalIgnoreCase) || Path.StartsWith("https://", StringComparison.OrdinalIgnoreCase));
    }
}

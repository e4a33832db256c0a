/*
 * Loads default or updated values and exposes the settings as string key-value pairs.
 */
using System.Collections.Generic;

namespace BraviNor.UI.Core.Interfaces
{
    public interface ISettings
    {
        void GetDefaultValues();
        void GetUpdatedValues();

        List<KeyValuePair<string, string>> Settings { get; }
    }
}

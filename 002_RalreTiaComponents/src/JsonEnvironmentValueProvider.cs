using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace RalreTia.Components
{
  /// <summary>
  /// <see cref="IEnvironmentValueProvider"/> reading its values from the JSON key/value file
  /// <see cref="FileName"/> in the application's base directory; with no file it holds no values.
  /// </summary>
  public class JsonEnvironmentValueProvider : DictionaryEnvironmentValueProvider
  {
    public const string FileName = "environment.json";

    public JsonEnvironmentValueProvider()
    {
      var path = Path.Combine(AppContext.BaseDirectory, FileName);
      if (File.Exists(path))
      {
        _store = JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(path)) ?? _store;
      }
    }
  }
}

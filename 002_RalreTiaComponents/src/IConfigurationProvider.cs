/*
 * Declares how configuration is loaded asynchronously, how BaseConfig sections are registered by
 * name, and how they are fetched, optionally through a JObject transform.
 */
using System;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;

namespace RalreTia.Components
{
  /// <summary>
  /// Configuration provider.
  /// </summary>
  public interface IConfigurationProvider
  {
    Task LoadConfigurationAsync();
    void AddConfig(string configSection, BaseConfig config);
    T GetConfig<T>(string configSection, Func<JObject, T> transform) where T : BaseConfig;
    T GetConfig<T>(string configSection) where T : BaseConfig;
  }
}

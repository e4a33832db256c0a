/*
 * Configures a service either from a configuration provider or from raw JSON text.
 */
namespace RalreTia.Services
{
    public interface IService
    {
        void Initialise(Components.IConfigurationProvider configProvider, bool force = false);

        void Initialise(string jsonConfig);
    }
}

/*
 * Abstracts reading and writing named string values such as environment variables.
 */
namespace RalreTia.Components
{
    public interface IEnvironmentValueProvider
    {
        string GetEnvironmentVariable(string key);

        void SetEnvironmentVariable(string key, string value);
    }
}

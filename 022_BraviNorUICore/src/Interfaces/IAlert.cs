/*
 * Shows an alert with optional choices and asynchronously returns a boolean result.
 */
using System.Threading.Tasks;
namespace BraviNor.UI.Core.Interfaces
{
    public interface IAlert
    {
        Task<bool> ShowAlert(string title, string message, string cancelText, string[] options = null);        
    }
}

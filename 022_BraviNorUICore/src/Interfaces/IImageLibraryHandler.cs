/*
 * Lets the user pick an image, which is returned asynchronously as a Stream.
 */
using System.IO;
using System.Threading.Tasks;

namespace BraviNor.UI.Core.Interfaces
{
    public interface IImageLibraryHandler
    {
        Task<Stream> SelectImageAsync();
    }
}

/*
 * Contract to share either text or a file at a path, each with a title.
 */
using System.Threading.Tasks;

namespace ApplicationService.Contract.Share
{
    public interface IShareService
    {
        Task ShareTextAsync(string title, string text);

        Task ShareFileAsync(string title, string filePath);
    }
}

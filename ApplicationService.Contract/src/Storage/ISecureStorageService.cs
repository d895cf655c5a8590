/*
 * Asynchronous string key-value storage: save a value, read it by key, and remove it, with removal
 * returning a bool.
 */
using System.Threading.Tasks;

namespace ApplicationService.Contract.Storage
{
    public interface ISecureStorageService
    {
        Task SaveAsync(string key, string value);

        Task<string> GetAsync(string key);

        Task<bool> RemoveAsync(string key);
    }
}

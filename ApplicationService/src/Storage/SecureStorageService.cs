/*
 * Exposes Xamarin.Essentials SecureStorage through an async contract, passing keys and values
 * straight through.
 */
using System.Threading.Tasks;
using ApplicationService.Contract.Storage;
using Xamarin.Essentials;

namespace ApplicationService.Storage
{
    public class SecureStorageService : ISecureStorageService
    {
        public Task<bool> RemoveAsync(string key)
        {
            // Remove is synchronous, so its true or false result is wrapped in a completed task to
            // fit the async signature.
            return SecureStorage.Remove(key)
                ? Task.FromResult(true)
                : Task.FromResult(false);
        }

        public Task<string> GetAsync(string key)
        {
            return SecureStorage.GetAsync(key);
        }

        public Task SaveAsync(string key, string value)
        {
            return SecureStorage.SetAsync(key, value);
        }
    }
}

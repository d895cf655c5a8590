/*
 * Reports whether content encryption is enabled, and reads or stores the encryption key
 * asynchronously as a string.
 */
using System.Threading.Tasks;

namespace Business.Delegate
{
    public interface IBusinessContentEncryptionConfigurationDelegate
    {
        bool ContentEncryptionEnabled { get; }

        Task<string> GetEncryptionKey();

        Task         SetEncryptionKey(string key);
    }
}

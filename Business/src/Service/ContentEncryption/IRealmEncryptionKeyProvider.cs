/*
 * Supplies the Realm encryption key asynchronously as a byte array.
 */
using System.Threading.Tasks;

namespace Business.Service.ContentEncryption
{
    internal interface IRealmEncryptionKeyProvider
    {
        Task<byte[]> GetRealmEncryptionKeyAsync();
    }
}

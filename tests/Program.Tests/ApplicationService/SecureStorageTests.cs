/*
 * Runs a save, read and remove cycle against the device's secure store, checking that a second
 * remove reports false and a read after removal gives null.
 */
using System;
using System.Threading.Tasks;
using ApplicationService.Storage;
using Xunit;

namespace Program.Tests.ApplicationService
{
    /// <summary>
    /// Secrets kept on the device through the secure storage service.
    /// </summary>
    public class SecureStorageTests
    {
        [Fact]
        public async Task ASecretSavedIsReadBackAndRemovedOnce()
        {
            var storage = new SecureStorageService();
            // A fresh key per run, so entries left from earlier runs cannot change the outcome.
            var key = "secure-storage-tests-" + Guid.NewGuid();

            await storage.SaveAsync(key, "refresh-token");
            var kept = await storage.GetAsync(key);

            Assert.Equal("refresh-token", kept);
            Assert.True(await storage.RemoveAsync(key));
            Assert.False(await storage.RemoveAsync(key));
            Assert.Null(await storage.GetAsync(key));
        }
    }
}

using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using ApplicationService.Android.Authentication;
using Program.Tests.Common;
using Xunit;

namespace Program.Tests.Android
{
    /// <summary>
    /// The device signs with a key its key store keeps, whose public half it gives as PEM for the server.
    /// </summary>
    public class AndroidDeviceSignatureTests
    {
        [Fact]
        public async Task WhatTheDeviceSignsChecksOutAgainstTheKeptPublicKey()
        {
            var data = Encoding.UTF8.GetBytes("attempt-42");

            var pem = await new AndroidHardwareBasedDeviceSignatureService(new RecordingLogger()).GetPemFormatPublicKeyAsync();
            var service = new AndroidHardwareBasedDeviceSignatureService(new RecordingLogger());
            var signature = await service.SignAsync(data);

            using var publicKey = ECDsa.Create();
            publicKey.ImportFromPem(pem);
            Assert.Equal(pem, await service.GetPemFormatPublicKeyAsync());
            Assert.True(publicKey.VerifyData(data, signature, HashAlgorithmName.SHA256, DSASignatureFormat.Rfc3279DerSequence));
        }
    }
}

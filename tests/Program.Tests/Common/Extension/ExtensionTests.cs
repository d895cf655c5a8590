/*
 * Checks the string, byte and Task extensions. These cover reading query strings from links with
 * or without a scheme, forcing an HTTP or HTTPS URI, parsing hex colours, building and reading
 * data URIs, and awaiting a task with a timeout. Each case gives fixed inputs and compares against
 * literal expected values.
 */
using System;
using System.Drawing;
using System.IO;
using System.Threading.Tasks;
using Common.Contract;
using Common.Extension;
using Common.Helper;
using Xunit;

namespace Program.Tests.Common.Extension
{
    public class ExtensionTests
    {
        /// <summary>
        /// The cases are a full URL, a relative path with a trailing slash and a bare query; the
        /// %20 in each is decoded to a space.
        /// </summary>
        [Theory]
        [InlineData("https://x.example/open?project=7&form=a%20b", "a b")]
        [InlineData("app/open/?project=7&form=a%20b", "a b")]
        [InlineData("project=7&form=c", "c")]
        public void QueryStringsAreReadFromLinksWithOrWithoutAScheme(string link, string form)
        {
            Assert.True(link.TryParseQueryString(out var values));
            Assert.Equal(("7", form), (values["project"], values["form"]));
        }

        [Fact]
        public void AnHttpUriTakesTheAskedSchemeWithItsDefaultPort()
        {
            // With no argument the scheme becomes https, and the explicit port is dropped from the
            // result.
            Assert.Equal("https://company.example/api", "http://company.example:80/api".ToHttpUri().ToString());
            // Input without a scheme gets the asked scheme and a trailing slash.
            Assert.Equal("http://company.example/", "company.example".ToHttpUri(false).ToString());
        }

        [Fact]
        public void HexColoursAreOpaqueAndAnythingElseIsBlack()
        {
            // Six hex digits give red, green and blue, and alpha is set to 255.
            var color = "#12ab34".ToColor();

            Assert.Equal(Color.FromArgb(255, 0x12, 0xab, 0x34), color);
            Assert.Equal("#12AB34", ColorHelper.ColorToHtml(color));
            // A string that is not six hex digits, such as "#12ab", yields Black instead of
            // throwing.
            Assert.Equal(Color.Black, "#12ab".ToColor());
        }

        [Fact]
        public void ADataUriCarriesTheMimeTypeOfTheFormatAndItsBytes()
        {
            // The extension picks the MIME type written into the URI.
            var uri = new byte[] { 1, 2, 3 }.ToDataUri(".png");

            Assert.Equal("data:image/png;base64,AQID", uri);
            var stream = (MemoryStream)uri.FromDataURLToByteStream(out var mimeType);
            Assert.Equal("image/png", mimeType);
            Assert.Equal(new byte[] { 1, 2, 3 }, stream.ToArray());
        }

        [Fact]
        public async Task AwaitingWithATimeoutThrowsWhenTheTaskIsLate()
        {
            Assert.Equal(1, await Task.FromResult(1).AwaitWithTimeout(TimeSpan.FromSeconds(1)));
            // The one-second delay outlasts the 10 ms limit, so the wait ends with
            // TimeoutException.
            await Assert.ThrowsAsync<TimeoutException>(() => Task.Delay(1000).AwaitWithTimeout(TimeSpan.FromMilliseconds(10)));
        }
    }
}

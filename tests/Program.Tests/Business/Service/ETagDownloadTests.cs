/*
 * Checks that the downloader's ETag cache fills a 304 Not Modified answer with the content of the
 * earlier download that carried the same ETag. A fake HTTP handler tags every response with "v1".
 * It sends the body only when the request does not already name that tag.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using Common.Http;
using Program.Tests.Common;
using Program.Tests.Common.Http;
using Xunit;

namespace Program.Tests.Business.Service
{
    /// <summary>
    /// The user avatar is downloaded with the ETag cache: an unchanged avatar is not sent again.
    /// </summary>
    public class ETagDownloadTests
    {
        [Fact]
        public async Task NotModifiedAnswerReusesTheContentOfTheDownloadWithThatETag()
        {
            var inner = new FakeHttpMessageHandler((request, ct) =>
            {
                // The comparison includes the quotes, since an entity tag is a quoted string.
                var notModified = request.Headers.IfNoneMatch.ToString() == "\"v1\"";
                var response = new HttpResponseMessage(notModified ? HttpStatusCode.NotModified : HttpStatusCode.OK)
                    { Content = new StringContent(notModified ? "" : "avatar") };
                response.Headers.ETag = new System.Net.Http.Headers.EntityTagHeaderValue("\"v1\"");
                return Task.FromResult(response);
            });
            var service = new ManagedDocumentDownloaderService(new RecordingLogger(), new FakeHttpClientFactory(inner));
            var uri = new Uri("http://localhost/avatars/1.png");

            var first = new MemoryStream();
            var second = new MemoryStream();
            await service.DownloadDocument(uri, () => first, null, false, useETagCache: true).Task;
            // The server answers 304 with an empty body to the second request, which sends the ETag.
            var result = await service.DownloadDocument(uri, () => second, null, false, useETagCache: true).Task;

            Assert.True(result.Success);
            // Requests[1] is the second request; the cache is expected to have sent the stored
            // ETag in If-None-Match.
            Assert.Equal("\"v1\"", inner.Requests[1].Headers.IfNoneMatch.ToString());
            // The empty 304 body must not reach the stream; the earlier "avatar" content is
            // expected in its place.
            Assert.Equal("avatar", System.Text.Encoding.UTF8.GetString(second.ToArray()));
        }
    }
}

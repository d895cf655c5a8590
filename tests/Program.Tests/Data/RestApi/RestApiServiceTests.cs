/*
 * Tests the REST services against a fake message handler. The handler records each request and
 * answers it from a queue, in order. Services get their clients from an
 * AuthenticatedHttpClientFactory, so the access token manager adds the bearer header. xUnit builds
 * a new instance for each test, so the recorded requests, the queued answers and the tokens start
 * fresh every time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Common.Http;
using Common.Http.Auth;
using Common.Http.Contract.Auth;
using Common.Http.Contract.Handler;
using Common.Http.Handler.Factory;
using Data.RestApi.Service.Authentication;
using Data.RestApi.Service.Permission;
using Data.RestApi.Service.Project;
using Program.Tests.Common;
using Program.Tests.Common.Http;
using Refit;
using Xunit;

namespace Program.Tests.Data.RestApi
{
    public class RestApiServiceTests
    {
        /// <summary>
        /// Holds method, path with query, Authorization header text and body, in the order the
        /// requests were sent.
        /// </summary>
        private readonly List<(HttpMethod Method, string Path, string Authorization, string Body)> _sent = new List<(HttpMethod, string, string, string)>();
        /// <summary>
        /// Each request takes one answer. A request with none left makes Dequeue throw.
        /// </summary>
        private readonly Queue<(HttpStatusCode Status, string Json)> _answers = new Queue<(HttpStatusCode, string)>();
        private readonly BasicAccesTokenManager _accessTokenManager;
        private readonly RefreshTokenManager _refreshTokenManager = new RefreshTokenManager();
        private readonly AuthenticatedHttpClientFactory _httpClientFactory;

        public RestApiServiceTests()
        {
            // Reads the body before taking the answer, so the recorded request is complete even if
            // the queue is empty.
            var handler = new FakeHttpMessageHandler(async (request, cancellationToken) =>
            {
                _sent.Add((request.Method, request.RequestUri.PathAndQuery, request.Headers.Authorization?.ToString(),
                    request.Content == null ? null : await request.Content.ReadAsStringAsync()));
                var (status, json) = _answers.Dequeue();
                // Every answer is sent as UTF-8 JSON and linked back to its request.
                return new HttpResponseMessage(status) { RequestMessage = request, Content = new StringContent(json, System.Text.Encoding.UTF8, "application/json") };
            });
            // Any attempt to refresh the access token throws, so an unexpected refresh fails the
            // test.
            _accessTokenManager = new BasicAccesTokenManager(new RecordingLogger(),
                new Lazy<RefreshAccessTokenTaskFactory>(() => (uri, cancellationToken) => throw new InvalidOperationException("no refresh expected")));
            // Builds clients from the fake handler, with the authenticated handler adding the
            // token.
            _httpClientFactory = new AuthenticatedHttpClientFactory(new HttpClientFactory(), new HandlerFactory(handler),
                new AuthenticatedHttpClientHandlerFactory(_accessTokenManager));
        }

        [Fact]
        public async Task SignInKeepsTheTokensAndTheProjectListIsAskedWithThem()
        {
            // Answers are queued in the order the calls are made: sign-in first, then the project
            // list.
            _answers.Enqueue((HttpStatusCode.OK, "{\"id\":\"u1\",\"displayName\":\"Ann\",\"createdDate\":\"2024-05-01T10:00:00+02:00\",\"locale\":\"fr-CA\","
                + "\"accessToken\":\"access1\",\"refreshToken\":\"refresh1\",\"expiresIn\":3600}"));
            _answers.Enqueue((HttpStatusCode.OK, "[{\"id\":\"p1\",\"code\":\"TOWER\",\"current\":true,\"createdDate\":\"2024-01-02T00:00:00Z\",\"tags\":[\"north\"]}]"));

            var loginInfo = await new RestApiAuthenticationService(_httpClientFactory, _accessTokenManager, _refreshTokenManager)
                .ClassicAuthenticateWithPasswordAsync("ann", "secret", "app");
            var projects = (await new RestApiProjectService(_httpClientFactory).GetUserProjectsAsync(loginInfo.Id)).ToList();

            // Sign-in is sent without an Authorization header, since no token exists yet.
            Assert.Equal((HttpMethod.Post, "/api/authentication/password", null), (_sent[0].Method, _sent[0].Path, _sent[0].Authorization));
            // The request body uses camel-case property names.
            Assert.Equal("{\"userName\":\"ann\",\"password\":\"secret\",\"clientId\":\"app\"}", _sent[0].Body);
            // CreatedDate keeps the +02:00 offset from the JSON.
            Assert.Equal(("Ann", "fr-CA", new DateTimeOffset(2024, 5, 1, 10, 0, 0, TimeSpan.FromHours(2))), (loginInfo.DisplayName, loginInfo.Locale, loginInfo.CreatedDate));
            // The refresh token goes to the refresh token manager. The access token appears as the
            // bearer header of the next request.
            Assert.Equal("refresh1", _refreshTokenManager.RefreshToken);

            Assert.Equal((HttpMethod.Get, "/api/users/u1/projects", "Bearer access1"), (_sent[1].Method, _sent[1].Path, _sent[1].Authorization));
            var project = Assert.Single(projects);
            // The JSON has no syncedDate, so SyncedDate is null.
            Assert.Equal(("p1", "TOWER", true, null, "north"), (project.Id, project.Code, project.Current, project.SyncedDate, project.Tags.Single()));
        }

        [Fact]
        public async Task FailedAnswersThrowApiExceptionWithTheirStatusAndKeepNoToken()
        {
            // Set beforehand so the test can show that a failed sign-in leaves it alone.
            _refreshTokenManager.RefreshToken = "old";
            // The 401 answer has a body of "{}", while the 404 answer is empty.
            _answers.Enqueue((HttpStatusCode.Unauthorized, "{}"));
            _answers.Enqueue((HttpStatusCode.NotFound, ""));

            var signIn = await Assert.ThrowsAsync<ApiException>(() => new RestApiAuthenticationService(_httpClientFactory, _accessTokenManager, _refreshTokenManager)
                .AuthenticateWithRefreshTokenAsync("old", "u1"));
            var lookup = await Assert.ThrowsAsync<ApiException>(() => new RestApiSingleSignOnService(_httpClientFactory).GetUsersAuthenticationMethodAsync("nobody@example.com"));

            Assert.Equal((HttpStatusCode.Unauthorized, HttpStatusCode.NotFound), (signIn.StatusCode, lookup.StatusCode));
            Assert.Equal("old", _refreshTokenManager.RefreshToken);
            // The @ is escaped as %40 in the path segment.
            Assert.Equal("/api/sso/users/nobody%40example.com/authentication-method", _sent[1].Path);
        }

        [Fact]
        public async Task PermissionRulesListedByTeamIdBecomeRulesByTeam()
        {
            // The token is set directly, since this test makes no sign-in call.
            _accessTokenManager.SetAccessToken("access1", TimeSpan.FromHours(1));
            // The JSON maps team ids to rule lists; team2 has an empty list.
            _answers.Enqueue((HttpStatusCode.OK, "{\"team1\":[{\"id\":\"r1\",\"effect\":\"allow\",\"action\":\"edit\",\"resource\":\"form\","
                + "\"permissionConditions\":[{\"type\":\"formTemplate\",\"value\":[\"T1\",\"T2\"]}],\"permissionOptions\":[{\"type\":\"field\",\"value\":[\"f1\"]}]}],\"team2\":[]}"));

            var ruleSet = await new RestApiPermissionService(_httpClientFactory).GetPermissionsAsync("TOWER");

            Assert.Equal("/api/TOWER/permissions", _sent.Single().Path);
            // Teams keep the order of the JSON, and team2 is kept even though it has no rules.
            Assert.Equal(new[] { "team1", "team2" }, ruleSet.Rules.Keys.Select(t => t.Id));
            var rule = Assert.Single(ruleSet.Rules.First().Value);
            Assert.Equal(("r1", "allow", "edit", "form"), (rule.Id, rule.Effect, rule.Action, rule.Resource));
            // Each condition's values are joined here only for comparison.
            Assert.Equal(new[] { "formTemplate:T1,T2" }, rule.Conditions.Select(c => c.Type + ":" + string.Join(",", c.Value)));
            Assert.Equal(new[] { "field:f1" }, rule.Options.Select(o => o.Type + ":" + string.Join(",", o.Value)));
        }

        /// <summary>
        /// Only the handler overload works; it sets a base address so that relative paths resolve.
        /// </summary>
        private class HttpClientFactory : global::Common.Http.Contract.IHttpClientFactory
        {
            public HttpClient Create() => throw new NotSupportedException();

            public HttpClient Create(HttpMessageHandler handler) => new HttpClient(handler) { BaseAddress = new Uri("http://localhost") };
        }

        /// <summary>
        /// Returns the same fake handler for every client.
        /// </summary>
        private class HandlerFactory : IHttpMessageHandlerFactory
        {
            private readonly HttpMessageHandler _handler;

            public HandlerFactory(HttpMessageHandler handler) => _handler = handler;

            public HttpMessageHandler Create() => _handler;
        }

        /// <summary>
        /// Keeps the refresh token in memory so tests can set and read it.
        /// </summary>
        private class RefreshTokenManager : IRefreshTokenManager
        {
            public string RefreshToken { get; set; }
        }
    }
}

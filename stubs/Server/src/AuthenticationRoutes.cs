using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Routing;

namespace Server
{
	/// <summary>
	/// The company, sign-in, device and account routes (043's RestApiRoutes). Sign-in checks the
	/// stored password and hands out the tokens the other routes ask for.
	/// </summary>
	public static class AuthenticationRoutes
	{
		private const string UserKey = "user";

		/// <summary>
		/// Routes of the group answer 401 unless the request carries a live access token
		/// ("Authorization: Bearer TOKEN").
		/// </summary>
		public static RouteGroupBuilder MapSignedIn(this IEndpointRouteBuilder app, Store store)
		{
			var group = app.MapGroup(string.Empty);
			group.AddEndpointFilter(async (context, next) =>
			{
				var header = context.HttpContext.Request.Headers.Authorization.ToString();
				var user = header.StartsWith("Bearer ", StringComparison.OrdinalIgnoreCase) ? store.UserOfAccessToken(header.Substring(7).Trim()) : null;
				if (user == null)
					return Results.Json(new { message = "Sign in first." }, statusCode: StatusCodes.Status401Unauthorized);
				context.HttpContext.Items[UserKey] = user;
				return await next(context);
			});
			return group;
		}

		public static Store.User SignedInUser(this HttpContext context) => (Store.User)context.Items[UserKey];

		public static void Map(WebApplication app, Store store)
		{
			app.MapGet("/api/company", () => store.Company["information"]);
			app.MapGet("/api/compatibility", () => new { minimumAppVersions = store.Company["minimumAppVersions"] });

			app.MapGet("/api/sso/users/{userName}/authentication-method", (string userName) =>
				store.FindUser(userName) == null ? Results.NotFound() : Results.Json(new { authenticationMethod = "None" }));

			app.MapPost("/api/authentication/password", (Credentials credentials) =>
				SignIn(store, store.CheckPassword(credentials.UserName, credentials.Password)));

			app.MapPost("/api/authentication/refresh-token", (Credentials credentials) =>
				SignIn(store, store.SpendRefreshToken(credentials.RefreshToken, credentials.UserId)));

			var signedIn = app.MapSignedIn(store);

			signedIn.MapGet("/api/devices/totp-configuration", () =>
				new { secret = Base32(RandomNumberGenerator.GetBytes(20)), size = 6, step = 30, mode = "Sha1" });

			signedIn.MapPost("/api/devices", (JsonObject device, HttpContext context) =>
			{
				device["id"] = Store.NewToken();
				device["createdDate"] = DateTimeOffset.UtcNow;
				lock (store.Devices)
					store.Devices[(string)device["id"]] = device;
				var answer = device.DeepClone();
				device["userId"] = context.SignedInUser().Id;
				return answer;
			});

			signedIn.MapDelete("/api/devices/{registrationId}", (string registrationId, HttpContext context) =>
			{
				lock (store.Devices)
					return store.Devices.TryGetValue(registrationId, out var device) && (string)device["userId"] == context.SignedInUser().Id && store.Devices.Remove(registrationId)
						? Results.NoContent()
						: Results.NotFound();
			});

			signedIn.MapGet("/api/users/me/support-configurations", (HttpContext context) =>
			{
				lock (store.SupportConfigurations)
					return store.SupportConfigurations.TryGetValue(context.SignedInUser().Id, out var configurations) ? configurations.ToArray() : Array.Empty<JsonNode>();
			});

			signedIn.MapPost("/api/users/me/support-configurations", (JsonObject configuration, HttpContext context) =>
			{
				configuration["id"] = Store.NewToken();
				configuration["createdDate"] = DateTime.UtcNow;
				lock (store.SupportConfigurations)
				{
					var user = context.SignedInUser().Id;
					if (!store.SupportConfigurations.ContainsKey(user))
						store.SupportConfigurations[user] = new List<JsonNode>();
					store.SupportConfigurations[user].Add(configuration);
				}
				return Results.NoContent();
			});
		}

		/// <summary>
		/// The signed-in user with the tokens of a new session, or 401 when no user matched.
		/// </summary>
		private static IResult SignIn(Store store, Store.User user)
		{
			if (user == null)
				return Refused();
			var (accessToken, refreshToken) = store.BeginSession(user);
			return Results.Json(new
			{
				user.Id, user.DisplayName, user.Email, user.CreatedDate, user.Locale, avatarUrl = (string)null,
				accessToken, refreshToken, expiresIn = (int)store.AccessTokenLifetime.TotalSeconds
			});
		}

		private static IResult Refused() => Results.Json(new { message = "The user name or password is incorrect." }, statusCode: StatusCodes.Status401Unauthorized);

		private static string Base32(byte[] bytes)
		{
			const string alphabet = "ABCDEFGHIJKLMNOPQRSTUVWXYZ234567";
			var bits = string.Concat(bytes.Select(b => Convert.ToString(b, 2).PadLeft(8, '0')));
			return string.Concat(Enumerable.Range(0, bits.Length / 5).Select(i => alphabet[Convert.ToInt32(bits.Substring(i * 5, 5), 2)]));
		}

		private class Credentials
		{
			public string UserName { get; set; }
			public string Password { get; set; }
			public string RefreshToken { get; set; }
			public string UserId { get; set; }
		}
	}
}

using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json.Nodes;
using System.Text.Json.Serialization;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Routing;
using Microsoft.Extensions.Logging;
using OtpNet;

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

			// The second factor: the password opens an attempt, which a passcode (the TOTP of one of
			// the user's registered devices, or the code sent by e-mail) or the approval of a
			// registered device completes.
			app.MapPost("/api/authentication/attempts", (Credentials credentials) =>
			{
				var user = store.CheckPassword(credentials.UserName, credentials.Password);
				if (user == null)
					return Refused();
				var attempt = store.BeginAttempt(user);
				return Results.Json(new { attempt.Id, hasRegisteredDevice = store.DevicesOf(user).Any() });
			});

			app.MapPost("/api/authentication/attempts/{attemptId}/push", (string attemptId, ILogger<Store> logger) =>
			{
				var attempt = store.FindAttempt(attemptId);
				if (attempt == null)
					return Results.NotFound();
				// No push service here: the request shows in the server's log.
				logger.LogInformation("Sign-in of {User} waits for the approval of one of their devices (attempt {Attempt})", attempt.User.UserName, attempt.Id);
				return Results.NoContent();
			});

			app.MapPost("/api/authentication/attempts/{attemptId}/email-otp", (string attemptId, ILogger<Store> logger) =>
			{
				var attempt = store.FindAttempt(attemptId);
				if (attempt == null)
					return Results.NotFound();
				attempt.EmailCode = RandomNumberGenerator.GetInt32(1000000).ToString("D6");
				// No mail here: the code shows in the server's log.
				logger.LogInformation("Sign-in code for {Email}: {Code}", attempt.User.Email, attempt.EmailCode);
				return Results.NoContent();
			});

			app.MapPost("/api/authentication/attempts/{attemptId}/passcode", (string attemptId, Passcode passcode) =>
			{
				var attempt = store.FindAttempt(attemptId);
				var valid = attempt != null && passcode.Value != null && (passcode.Value == attempt.EmailCode
					|| store.DevicesOf(attempt.User).Any(d => new Totp(Base32Encoding.ToBytes((string)d["totpSecret"])).VerifyTotp(passcode.Value, out _, VerificationWindow.RfcSpecifiedNetworkDelay)));
				return valid ? SignIn(store, store.EndAttempt(attemptId)) : Refused();
			});

			app.MapGet("/api/authentication/attempts/{attemptId}/push/approval", async (string attemptId, HttpContext context) =>
			{
				var attempt = store.FindAttempt(attemptId);
				if (attempt == null)
					return Results.NotFound();
				var approved = await Task.WhenAny(attempt.Approval.Task, Task.Delay(TimeSpan.FromMinutes(2), context.RequestAborted));
				return approved == attempt.Approval.Task ? SignIn(store, store.EndAttempt(attemptId)) : Results.StatusCode(StatusCodes.Status408RequestTimeout);
			});

			var signedIn = app.MapSignedIn(store);

			// A registered device of the same user approves, signing the attempt id with its key.
			signedIn.MapPost("/api/authentication/attempts/{attemptId}/push/approval", (string attemptId, JsonObject approval, HttpContext context) =>
			{
				var attempt = store.FindAttempt(attemptId);
				var user = context.SignedInUser();
				var device = store.DevicesOf(user).FirstOrDefault(d => (string)d["id"] == (string)approval["deviceRegistrationId"]);
				if (attempt == null || attempt.User != user || device == null)
					return Results.NotFound();
				if (!SignedBy((string)device["devicePublicKey"], attemptId, (string)approval["base64EncodedSignature"]))
					return Results.Json(new { message = "The approval is not signed by the device." }, statusCode: StatusCodes.Status403Forbidden);
				attempt.Approval.TrySetResult(true);
				return Results.NoContent();
			});

			signedIn.MapGet("/api/devices/totp-configuration", () =>
				new { secret = Base32Encoding.ToString(KeyGeneration.GenerateRandomKey(20)), size = 6, step = 30, mode = "Sha1" });

			// A device registers with the secret it was given and its first code from it.
			signedIn.MapPost("/api/devices", (JsonObject device, HttpContext context) =>
			{
				var secret = (string)device["totpSecret"];
				if (secret == null || !new Totp(Base32Encoding.ToBytes(secret)).VerifyTotp((string)device["totp"] ?? string.Empty, out _, VerificationWindow.RfcSpecifiedNetworkDelay))
					return Results.BadRequest(new { message = "The code does not match the secret." });
				device["id"] = Store.NewToken();
				device["createdDate"] = DateTimeOffset.UtcNow;
				lock (store.Devices)
					store.Devices[(string)device["id"]] = device;
				var answer = device.DeepClone();
				device["userId"] = context.SignedInUser().Id;
				return Results.Json(answer);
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
		/// The signed-in user with the tokens of a new session, or refused when no user matched.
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

		/// <summary>
		/// Whether the signature (SHA-256 with ECDSA, DER) of the text's UTF-8 bytes is the one of
		/// the PEM public key's private key.
		/// </summary>
		private static bool SignedBy(string publicKeyPem, string text, string base64Signature)
		{
			try
			{
				using var key = ECDsa.Create();
				key.ImportFromPem(publicKeyPem);
				return key.VerifyData(Encoding.UTF8.GetBytes(text), Convert.FromBase64String(base64Signature), HashAlgorithmName.SHA256, DSASignatureFormat.Rfc3279DerSequence);
			}
			catch (Exception e) when (e is ArgumentException || e is FormatException || e is CryptographicException)
			{
				return false;
			}
		}

		/// <summary>
		/// 400, as an OAuth token endpoint refuses a grant: the app reads any 4xx of a sign-in route as
		/// wrong credentials, and a 401 as an expired session (its "Authentication required" dialog).
		/// </summary>
		private static IResult Refused() => Results.Json(new { message = "The user name or password is incorrect." }, statusCode: StatusCodes.Status400BadRequest);

		private class Credentials
		{
			public string UserName { get; set; }
			public string Password { get; set; }
			public string RefreshToken { get; set; }
			public string UserId { get; set; }
		}

		private class Passcode
		{
			[JsonPropertyName("passcode")]
			public string Value { get; set; }
		}
	}
}

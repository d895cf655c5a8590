/*
 * Registers the project endpoints on the app. Every route except the demo request hangs off the
 * group MapSignedIn returns. The /api/{projectCode} group first runs a filter that answers 404
 * unless the signed-in user has a project with that code. Its handlers then read that project's
 * permissions, rules, pulled data or blob SAS URLs. Register keeps push registrations under a
 * lock, one for each kind and installation id.
 */
using System;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;
using Azure.Storage.Sas;
using CoreWebApi.Sync;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

namespace Server
{
	/// <summary>
	/// The routes about the signed-in user's projects (043's RestApiRoutes): the project list,
	/// their permissions, automation rules, documents, resource URLs, dashboards and push
	/// registrations. A project answers only to its members.
	/// </summary>
	public static class ProjectRoutes
	{
		public static void Map(WebApplication app, Store store, BlobStorage blobs)
		{
			var signedIn = app.MapSignedIn(store);

			signedIn.MapGet("/api/users/{userId}/projects", (string userId, HttpContext context) =>
			{
				var user = context.SignedInUser();
				if (userId != user.Id)
					return Results.Json(new { message = "Only your own projects are listed." }, statusCode: StatusCodes.Status403Forbidden);
				return Results.Json(store.ProjectsOf(user).Select(p => new
				{
					p.Id, p.Code, p.DisplayName, p.Language, p.TimeZone, p.SyncedDate, p.CreatedDate, current = true, logoUrl = (string)null, p.Tags
				}));
			});

			var project = signedIn.MapGroup("/api/{projectCode}");
			project.AddEndpointFilter(async (context, next) =>
			{
				var code = (string)context.HttpContext.Request.RouteValues["projectCode"];
				return store.ProjectOf(context.HttpContext.SignedInUser(), code) == null ? Results.NotFound() : await next(context);
			});

			project.MapGet("/permissions", (string projectCode, HttpContext context) => store.ProjectOf(context.SignedInUser(), projectCode).Permissions);

			project.MapGet("/automation-rules", (string projectCode, HttpContext context) => store.ProjectOf(context.SignedInUser(), projectCode).AutomationRules);

			project.MapGet("/documents/{documentId}", (string projectCode, string documentId, HttpContext context) =>
			{
				var data = store.ProjectOf(context.SignedInUser(), projectCode).Pull().Upsert;
				var resource = data.Documents.Where(d => d.Id == documentId).Join(data.Resources, d => d.DocumentResourceId, r => r.Id, (d, r) => r).FirstOrDefault();
				return resource == null
					? Results.NotFound()
					: Results.Json(new { fileDownloadLink = blobs.SasUrl(projectCode, BlobStorage.BlobName(resource.ResourceType, resource.Id, resource.MimeType), BlobSasPermissions.Read) });
			});

			// The URL of each resource a device downloads by itself, by type (camelCase); linked
			// documents only go up from devices.
			project.MapGet("/resources/preset-urls", (string projectCode) =>
				Enum.GetValues<ResourceType>().Where(type => type != ResourceType.LinkedDocument)
					.ToDictionary(type => JsonNamingPolicy.CamelCase.ConvertName(type.ToString()), type => blobs.ReadUrlTemplate(projectCode, type)));

			project.MapGet("/dashboards/access-token", () => new { accessToken = Store.NewToken() });

			app.MapPost("/api/demo/requests", async (JsonObject request, HttpContext context) =>
			{
				var email = (string)request["emailAddress"];
				if (string.IsNullOrWhiteSpace(email))
					return Results.BadRequest(new { message = "An e-mail address is needed." });
				var (user, demo) = store.CreateDemo((string)request["name"], email);
				if (user == null)
					return Results.Conflict(new { message = "This e-mail address has an account already." });
				await Program.UploadSeedResourcesAsync(store, blobs, demo);
				return Results.Json(new
				{
					companyURL = $"{context.Request.Scheme}://{context.Request.Host}/",
					user = new { emailAddress = user.Email, password = user.Password },
					project = new { demo.Id, demo.Code }
				});
			});

			signedIn.MapPost("/api/push-notifications/projects", (JsonObject registration, HttpContext context) =>
				Register(store, "projects", registration));

			signedIn.MapPost("/api/push-notifications/authentication", (JsonObject registration, HttpContext context) =>
				Register(store, "authentication", registration));
		}

		/// <summary>
		/// Keeps a device's push registration, one of each kind a device, and gives it back.
		/// </summary>
		private static JsonObject Register(Store store, string kind, JsonObject registration)
		{
			lock (store.PushRegistrations)
				store.PushRegistrations[(kind, (string)registration["installationId"])] = registration.DeepClone();
			return registration;
		}
	}
}

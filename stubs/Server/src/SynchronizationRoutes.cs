/*
 * Maps the sync endpoints under /api/{projectCode}/synchronization. A filter answers 404 unless
 * the signed-in user has that project and any sessionId in the route was handed out for the same
 * code. The in-memory sessions dictionary, locked wherever it is read or written, links the filter
 * and POST /sessions, so a session must be created before its routes answer. Push and pull go
 * through one MessagePack options object with LZ4 block-array compression, and a pull reply is its
 * chunks serialized back to back. The resource route zips only blobs that exist, one page at a
 * time, and puts their total in a header.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using Azure.Storage.Sas;
using CoreWebApi.Sync;
using MessagePack;
using MessagePack.Resolvers;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Logging;

namespace Server
{
	/// <summary>
	/// The RDrive sync routes of 016: installations, sessions, push and pull in MessagePack, the
	/// upload storage of resources (azurite SAS URLs) and the zipped resource pages.
	/// </summary>
	public static class SynchronizationRoutes
	{
		private const string MessagePackContentType = "application/x-msgpack";

		/// <summary>
		/// The options the app reads and writes sync data with: 019's generated formatters, LZ4.
		/// </summary>
		private static readonly MessagePackSerializerOptions _messagePackOptions = MessagePackSerializerOptions.Standard
			.WithResolver(CompositeResolver.Create(GeneratedResolver.Instance, BuiltinResolver.Instance))
			.WithCompression(MessagePackCompression.Lz4BlockArray);

		public static void Map(WebApplication app, Store store, BlobStorage blobs)
		{
			// The project code of each session handed out.
			var sessions = new Dictionary<string, string>();
			var synchronization = app.MapSignedIn(store).MapGroup("/api/{projectCode}/synchronization");
			synchronization.AddEndpointFilter(async (context, next) =>
			{
				var code = (string)context.HttpContext.Request.RouteValues["projectCode"];
				var sessionId = (string)context.HttpContext.Request.RouteValues["sessionId"];
				if (store.ProjectOf(context.HttpContext.SignedInUser(), code) == null)
					return Results.NotFound();
				lock (sessions)
					if (sessionId != null && !(sessions.TryGetValue(sessionId, out var sessionCode) && sessionCode == code))
						return Results.NotFound();
				return await next(context);
			});

			synchronization.MapPost("/installations", (string projectCode, JsonObject installation) =>
			{
				installation["id"] = Store.NewToken();
				return installation;
			});

			synchronization.MapPost("/sessions", (string projectCode, JsonObject request) =>
			{
				var session = new JsonObject
				{
					["id"] = Store.NewToken(),
					["installationId"] = request["installationId"]?.DeepClone(),
					["sessionMetaData"] = new JsonObject { ["clientMeta"] = request["meta"]?["clientMeta"]?.DeepClone(), ["serverMeta"] = new JsonObject() }
				};
				lock (sessions)
					sessions[(string)session["id"]] = projectCode;
				return session;
			});

			synchronization.MapPost("/{sessionId}/resource-upload-storage", (string projectCode, string sessionId, JsonObject request) => new
			{
				storages = new[]
				{
					new
					{
						provider = "azureBlobStorage",
						uploadConfigurations = request["resourceEntities"].AsArray().Select(resource => new
						{
							sasUri = blobs.SasUrl(projectCode,
								BlobStorage.BlobName(Enum.Parse<ResourceType>((string)resource["resourceType"]), (string)resource["resourceId"], (string)resource["resourceMime"]),
								BlobSasPermissions.Create | BlobSasPermissions.Write | BlobSasPermissions.Read),
							resourceId = (string)resource["resourceId"]
						}).ToList()
					}
				}
			});

			synchronization.MapPost("/{sessionId}/push-session", async (string projectCode, string sessionId, HttpContext context) =>
			{
				var body = new MemoryStream();
				await context.Request.Body.CopyToAsync(body);
				var push = MessagePackSerializer.Deserialize<SyncPushDTO>(body.ToArray(), _messagePackOptions);
				var result = store.ProjectOf(context.SignedInUser(), projectCode).Push(push);
				app.Logger.LogInformation("{User} pushed to {Project}: {Counts}", context.SignedInUser().UserName, projectCode,
					string.Join(", ", typeof(SyncPushDTO).GetProperties().Select(p => (p.Name, Count: ((System.Collections.ICollection)p.GetValue(push)).Count)).Where(c => c.Count > 0).Select(c => c.Count + " " + c.Name)));
				return Results.Bytes(MessagePackSerializer.Serialize(result, _messagePackOptions), MessagePackContentType);
			});

			// One MessagePack message a chunk, one after the other.
			synchronization.MapGet("/{sessionId}/pull-session", (string projectCode, string sessionId, HttpContext context) =>
			{
				var maxChunkSize = int.TryParse(context.Request.Headers["MESSAGE-PACK-MAX-CHUNK-SIZE"], out var size) && size > 0 ? size : int.MaxValue;
				var chunks = store.ProjectOf(context.SignedInUser(), projectCode).Pull(maxChunkSize);
				return Results.Bytes(chunks.SelectMany(chunk => MessagePackSerializer.Serialize(chunk, _messagePackOptions)).ToArray(), MessagePackContentType);
			});

			synchronization.MapGet("/{sessionId}/pull-session/resources/config", (string projectCode, string sessionId) =>
				new { pageSize = 20, retryCount = 3 });

			synchronization.MapGet("/{sessionId}/pull-session/resources", async (string projectCode, string sessionId, HttpContext context, int? page, int? pageSize) =>
			{
				var types = context.Request.Query["resourceTypes"];
				var resources = store.ProjectOf(context.SignedInUser(), projectCode).Pull().Upsert.Resources
					.Where(r => types.Count == 0 || types.Contains(r.ResourceType.ToString())).OrderBy(r => r.Id).ToList();
				var stored = new List<(SyncResourceDTO Resource, string BlobName)>();
				foreach (var resource in resources)
				{
					var name = BlobStorage.BlobName(resource.ResourceType, resource.Id, resource.MimeType);
					if (await blobs.Blob(projectCode, name).ExistsAsync())
						stored.Add((resource, name));
				}

				var size = pageSize ?? Math.Max(stored.Count, 1);
				var zip = new MemoryStream();
				using (var archive = new ZipArchive(zip, ZipArchiveMode.Create, true))
					foreach (var (resource, name) in stored.Skip(((page ?? 1) - 1) * size).Take(size))
						// A document's file is named after its document, as the app keeps it (016's EntityResourceIdentifier).
						using (var entry = archive.CreateEntry(resource.ResourceType + "s/" + Path.GetFileName(resource.ResourceType is ResourceType.Document or ResourceType.LinkedDocument
							? BlobStorage.BlobName(resource.ResourceType, resource.ReferenceEntityId, resource.MimeType) : name)).Open())
							await blobs.Blob(projectCode, name).DownloadToAsync(entry);

				context.Response.Headers["Resource-Count"] = stored.Count.ToString();
				return Results.Bytes(zip.ToArray(), "application/zip");
			});
		}
	}
}

using System;
using System.IO;
using System.Linq;
using System.Text.Json.Serialization;
using System.Threading.Tasks;
using Azure.Storage.Blobs.Models;
using CoreWebApi.Sync;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Http.Json;
using Microsoft.Extensions.DependencyInjection;

namespace Server
{
	/// <summary>
	/// The company server the program talks to, in small: the REST routes of 043 and the sync
	/// routes of 016, over what the seed folder beside it holds. It listens where its settings say
	/// (appsettings.json's Urls, or --urls) and starts azurite for the resource blobs.
	/// </summary>
	public static class Program
	{
		public static async Task Main(string[] args)
		{
			var builder = WebApplication.CreateBuilder(args);
			builder.Services.Configure<JsonOptions>(options => options.SerializerOptions.Converters.Add(new JsonStringEnumConverter()));
			var app = builder.Build();

			var store = new Store(Path.Combine(app.Environment.ContentRootPath, "Seed"));
			using var blobs = new BlobStorage(app.Environment.ContentRootPath);
			await UploadSeedResourcesAsync(store, blobs);

			AuthenticationRoutes.Map(app, store);
			ProjectRoutes.Map(app, store, blobs);
			SynchronizationRoutes.Map(app, store, blobs);

			// The app store's listing page of a package (where the program's PROGRAM_STORE_URL setting points its update
			// check), with the version it is published at (the Store section of the settings: appsettings.json, or
			// --Store:PACKAGE=VERSION) in the page's data, as Google Play writes it.
			app.MapGet("/store/apps/details", (string id) => app.Configuration[$"Store:{id}"] is { } version
				? Results.Content($"<!DOCTYPE html><html><head><title>{id}</title></head><body><script>AF_initDataCallback({{key: 'ds:5', data: [[[\"{version}\"]]]}});</script></body></html>", "text/html")
				: Results.NotFound());

			await app.RunAsync();
		}

		/// <summary>
		/// Puts each project's seed resource files (Seed/projects/CODE/resources/TYPE/ID.ext) in its
		/// blob container, where pulls read them.
		/// </summary>
		private static async Task UploadSeedResourcesAsync(Store store, BlobStorage blobs)
		{
			foreach (var project in store.Projects)
				await UploadSeedResourcesAsync(store, blobs, project);
		}

		public static async Task UploadSeedResourcesAsync(Store store, BlobStorage blobs, Store.Project project)
		{
			await blobs.CreateContainerAsync(project.Code);
			foreach (var resource in project.Data.Resources)
			{
				var folder = Path.Combine(store.SeedFolder, "projects", project.SeedCode, "resources", resource.ResourceType.ToString());
				var file = Directory.Exists(folder) ? Directory.GetFiles(folder, resource.Id + ".*").FirstOrDefault() : null;
				if (file == null)
					continue;
				using var stream = File.OpenRead(file);
				await blobs.Blob(project.Code, BlobStorage.BlobName(resource.ResourceType, resource.Id, resource.MimeType))
					.UploadAsync(stream, new BlobUploadOptions { HttpHeaders = new BlobHttpHeaders { ContentType = resource.MimeType } });
			}
		}
	}
}

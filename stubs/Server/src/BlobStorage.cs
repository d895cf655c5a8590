using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using Azure.Storage.Blobs;
using Azure.Storage.Sas;
using Common.Contract;
using Common.EnumConverter;
using CoreWebApi.Sync;

namespace Server
{
	/// <summary>
	/// The resource blobs, in azurite (the Azure Storage emulator, installed by npm beside the
	/// server), started on a free loopback port with the server and stopped with it. One container
	/// a project; a blob is named after its resource type and id.
	/// </summary>
	public sealed class BlobStorage : IDisposable
	{
		/// <summary>
		/// Azurite's own development account, the one it serves.
		/// </summary>
		private const string AccountName = "devstoreaccount1";
		private const string AccountKey = "Eby8vdM02xNOcqFlqUwJPLlmEtlCDXJ1OUzFT50uSRZ6IFsuFq2UVErCz4I6tq/K1SZFPTOtr/KBHBeksoGMGw==";

		private readonly Process _azurite;
		private readonly BlobServiceClient _service;

		public BlobStorage(string serverFolder)
		{
			var main = Path.Combine(serverFolder, "node_modules", "azurite", "dist", "src", "blob", "main.js");
			if (!File.Exists(main))
				throw new FileNotFoundException($"azurite is not installed: run `npm ci` in {serverFolder}", main);

			var port = FreePort();
			_azurite = Process.Start(new ProcessStartInfo("node")
			{
				ArgumentList = { main, "--blobHost", "127.0.0.1", "--blobPort", port.ToString(), "--inMemoryPersistence", "--silent", "--disableTelemetry", "--skipApiVersionCheck", "--loose" },
				UseShellExecute = false
			});
			AppDomain.CurrentDomain.ProcessExit += (sender, args) => Dispose();

			_service = new BlobServiceClient($"DefaultEndpointsProtocol=http;AccountName={AccountName};AccountKey={AccountKey};BlobEndpoint=http://127.0.0.1:{port}/{AccountName};");
			WaitForAzurite(port);
		}

		/// <summary>
		/// TYPE/ID.ext, the extension the MIME type has.
		/// </summary>
		public static string BlobName(ResourceType type, string resourceId, string mimeType)
		{
			var format = FileFormatTypeConverter.FromMimeType(mimeType);
			return type + "/" + resourceId + (format == FileFormatType.Unknown ? string.Empty : FileFormatTypeConverter.ToExtension(format));
		}

		public BlobClient Blob(string projectCode, string blobName) => _service.GetBlobContainerClient(ContainerName(projectCode)).GetBlobClient(blobName);

		public async Task CreateContainerAsync(string projectCode) => await _service.GetBlobContainerClient(ContainerName(projectCode)).CreateIfNotExistsAsync();

		/// <summary>
		/// A SAS URL that lets its holder do what the permissions say to one blob, for an hour.
		/// </summary>
		public string SasUrl(string projectCode, string blobName, BlobSasPermissions permissions) =>
			Blob(projectCode, blobName).GenerateSasUri(permissions, DateTimeOffset.UtcNow.AddHours(1)).ToString();

		/// <summary>
		/// The URL of each blob of a resource type, for an hour, with "{{resource}}" standing for
		/// ID.ext.
		/// </summary>
		public string ReadUrlTemplate(string projectCode, ResourceType type)
		{
			var container = _service.GetBlobContainerClient(ContainerName(projectCode)).GenerateSasUri(BlobContainerSasPermissions.Read, DateTimeOffset.UtcNow.AddHours(1));
			return container.GetLeftPart(UriPartial.Path) + "/" + type + "/{{resource}}" + container.Query;
		}

		private static string ContainerName(string projectCode) => "project-" + projectCode.ToLowerInvariant();

		private static int FreePort()
		{
			var listener = new TcpListener(IPAddress.Loopback, 0);
			listener.Start();
			var port = ((IPEndPoint)listener.LocalEndpoint).Port;
			listener.Stop();
			return port;
		}

		private void WaitForAzurite(int port)
		{
			for (var watch = Stopwatch.StartNew(); watch.Elapsed < TimeSpan.FromSeconds(30); Thread.Sleep(100))
			{
				if (_azurite.HasExited)
					throw new InvalidOperationException("azurite stopped at start, exit code " + _azurite.ExitCode);
				try
				{
					using var client = new TcpClient();
					client.Connect(IPAddress.Loopback, port);
					return;
				}
				catch (SocketException)
				{
				}
			}
			throw new TimeoutException("azurite did not start listening on port " + port);
		}

		public void Dispose()
		{
			try
			{
				if (!_azurite.HasExited)
					_azurite.Kill(true);
			}
			catch (InvalidOperationException)
			{
			}
		}
	}
}

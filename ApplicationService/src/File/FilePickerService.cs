/*
 * Shows the Xamarin.Essentials file picker for a single file or for several files. Each picked
 * file is wrapped in an adapter that exposes its full path and opens a read stream. When the
 * picker returns no result, a TaskCanceledException is thrown rather than an empty list being
 * returned.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using ApplicationService.Contract.File;
using Common.Extension;
using Xamarin.Essentials;

namespace ApplicationService.File {
	public class FilePickerService : IFilePickerService {
		public async Task<IEnumerable<IFileResult>> PickFilesAsync(FilePickerConfiguration configuration) {
			configuration.AssertNotNull(nameof(configuration));

			PickOptions options = new PickOptions {
				PickerTitle = configuration.PickerTitle,
			};

			// MIME types are registered only for the platform the app is running on. A null or
			// empty list leaves the picker unfiltered.
			if (configuration.MimeTypes?.Any() == true) {
				options.FileTypes = new FilePickerFileType(new Dictionary<DevicePlatform, IEnumerable<String>> {
					{
						DeviceInfo.Platform, configuration.MimeTypes
					},
				});
			}

			if (configuration.AllowMultiSelection == false) {
				// A null pick result, as when the picker is dismissed, becomes a
				// TaskCanceledException.
				var selectedFileData = await FilePicker.PickAsync(options) ?? throw new TaskCanceledException();
				return new IFileResult[] { new FileResultAdapter(selectedFileData) };
			} else {
				var selectedFileData = await FilePicker.PickMultipleAsync(options) ?? throw new TaskCanceledException();
				return selectedFileData.Select(r => new FileResultAdapter(r)).ToList();
			}
		}

		private class FileResultAdapter : IFileResult {
			private readonly FileResult _fileResult;

			public FileResultAdapter(FileResult fileResult) {
				fileResult.AssertNotNull(nameof(fileResult));

				this._fileResult = fileResult;
			}

			public String Path => this._fileResult.FullPath;

			public Task<Stream> OpenReadAsync() => this._fileResult.OpenReadAsync();
		}
	}
}

/*
 * Manages temporary files under one root directory, which the constructor creates up front and
 * which defaults to a FileService folder in the system temp path. Creating a temp file only
 * combines a path and touches no disk. Disposing or finalizing the file deletes it when
 * deleteWhenDisposed is set. A stream can be copied into a new temp file, and the root directory's
 * current files can be listed.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using ApplicationService.Contract.Extension.File;
using ApplicationService.Contract.File;
using Common.Extension;

namespace ApplicationService.File {
	public class FileService : IFileService {
		private readonly String _rootTempPath;

		public FileService(String rootTempPath = null) {
			this._rootTempPath = rootTempPath ?? Path.Combine(Path.GetTempPath(), nameof(FileService));
			Directory.CreateDirectory(this._rootTempPath);
		}

		public String RootDirectory => this._rootTempPath;

		public ITempFile CreateTempFile(Func<String> fileNameFactory = null, Boolean deleteWhenDisposed = true) {
			// By default each name is a new GUID with no extension. A factory that returns a name
			// twice yields two objects that point to the same path.
			fileNameFactory ??= () => Guid.NewGuid().ToString();

			return new TempFile(Path.Combine(this._rootTempPath, fileNameFactory()), deleteWhenDisposed);
		}

		public async Task<ITempFile> CreateTempFileFromStreamAsync(Stream stream, Func<String> fileNameFactory = null, Boolean deleteWhenDisposed = true) {
			stream.AssertNotNull(nameof(stream));
			stream.Assert(nameof(stream), s => s.CanRead, $"{nameof(stream)} must be readable. Make sure the 'stream.CanRead' is 'true'.");

			var tempFile = this.CreateTempFile(fileNameFactory, deleteWhenDisposed);
			// The caller's stream is disposed once the copy finishes, so it can't be reused
			// afterwards.
			using (stream) {
				using (var tempFileStream = tempFile.OpenWrite()) {
					await stream.CopyToAsync(tempFileStream);
				}
			}

			return tempFile;
		}

		public IEnumerable<String> GetAllTempFiles() {
			// The root directory can be removed after construction, in which case an empty list is
			// returned rather than an error.
			if (!Directory.Exists(this._rootTempPath)) {
				return Enumerable.Empty<String>();
			}

			return Directory.GetFiles(this._rootTempPath);
		}

		private class TempFile : ITempFile {
			private readonly String _filePath;
			private readonly Boolean _deleteWhenDisposed;
			private Boolean _disposedValue;

			public TempFile(String filePath, Boolean deleteWhenDisposed) {
				this._filePath = filePath;
				this._deleteWhenDisposed = deleteWhenDisposed;
			}

			public String FilePath => this._filePath;
			public Boolean WillBeDeletedWhenDisposed => this._deleteWhenDisposed;

			protected virtual void Dispose(Boolean disposing) {
				// The flag ensures that deletion is attempted only once, whether it comes from
				// Dispose or from the finalizer.
				if (!this._disposedValue) {
					if (this._deleteWhenDisposed) {
						System.IO.File.Delete(this.FilePath);
					}

					this._disposedValue = true;
				}
			}

			~TempFile() {
				Dispose(false);
			}

			public void Dispose() {
				Dispose(true);
				GC.SuppressFinalize(this);
			}
		}
	}
}

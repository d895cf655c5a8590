using System;
using System.IO;
using System.Threading.Tasks;
using Business.Contract.Model.Resource;
using Common.Contract;

namespace Business.Model.Entity.Resource
{
	/// <summary>
	/// The base implementation of a resource
	/// </summary>
	internal class Resource : BaseEntity, IResource, EntitySynchronizer.Contract.Entity.ISynchronizableEntity<IResource>
	{
		private ulong? _fileSize;
		private FileFormatType _fileFormatType;
		private Func<Boolean> _isDownloadedEvaluator;
		private Func<Task<Stream>> _resourceLoader;

		public Resource(string id)
			: base(id)
		{
		}

		/// <summary>
		/// Gets or sets the size of the file
		/// </summary>
		public ulong? FileSize
		{
			get =>
				_fileSize;
			set
			{
				// Equals on the boxed nullable treats two nulls as equal, so clearing an already
				// empty size raises no change.
				if (Equals(_fileSize, value))
				{
					return;
				}

				_fileSize = value;
				RaisePropertyChanged();
			}
		}

		/// <summary>
		/// Gets or sets the type of file
		/// </summary>
		public FileFormatType FileFormatType
		{
			get =>
				_fileFormatType;
			set
			{
				if (_fileFormatType == value)
				{
					return;
				}

				_fileFormatType = value;
				RaisePropertyChanged();
			}
		}

		/// <summary>
		/// Gets or sets a function determining if the resource is downloaded
		/// This will operate differently per platform
		/// </summary>
		public Func<Boolean> IsDownloadedEvaluator
		{
			get =>
				_isDownloadedEvaluator;
			set
			{
				// Delegates compare by target and method, so assigning an equivalent delegate
				// raises no change.
				if (Equals(_isDownloadedEvaluator, value))
				{
					return;
				}

				_isDownloadedEvaluator = value;
				RaisePropertyChanged();
			}
		}

		/// <summary>
		/// Gets or sets the function use to read the actual resource
		/// </summary>
		public Func<Task<Stream>> ResourceLoader
		{
			get =>
				_resourceLoader;
			set
			{
				if (Equals(_resourceLoader, value))
				{
					return;
				}

				_resourceLoader = value;
				RaisePropertyChanged();
			}
		}

		/// <summary>
		/// Determines if the resource is downloaded
		/// </summary>
		public Boolean IsDownloaded() =>
			IsDownloadedEvaluator?.Invoke() ?? false;

		/// <summary>
		/// Loads the resource stream if downloaded
		/// </summary>
		public Task<Stream> LoadResourceAsync() =>
			ResourceLoader?.Invoke();

		/// <inheritdoc />
		public void UpdateFrom(IResource entity)
		{
			// Each assignment raises a change only when the incoming value differs. The download
			// evaluator is not copied here and keeps its current value.
			FileSize = entity.FileSize;
			FileFormatType = entity.FileFormatType;
			ResourceLoader = (entity as Resource).ResourceLoader;
		}

		/// <inheritdoc />
		string EntitySynchronizer.Contract.Entity.IEntity.Id =>
			Id;
	}
}

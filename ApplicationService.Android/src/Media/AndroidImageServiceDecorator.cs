using System.Drawing;
using System.IO;

using ApplicationService.Media;

using Common;
using Common.Contract;
using Common.IO;

using ApplicationService.Contract.Extension.File;

using Android.Graphics;
using Android.Media;

using Environment = Android.OS.Environment;
using ApplicationService.Contract.File;
using Common.Extension;

namespace ApplicationService.Android.Media
{
	public class AndroidImageServiceDecorator : BaseImageServiceDecorator
	{
		#region Fields

		private readonly IFileService _fileService;

		#endregion

		#region Constructors

		public AndroidImageServiceDecorator(Contract.Media.IImageService innerService, IFileService fileService)
			: base(innerService)
		{
			fileService.AssertNotNull(nameof(fileService));

			_fileService = fileService;
		}
		#endregion
		
		#region IImageService Overrides

		public override Size GetImageSize(Stream imageStream)
		{
			try
			{
				// Create an options object that will be used for decoding the image stream
				var options = new BitmapFactory.Options()
				{
					InJustDecodeBounds = true
				};

				// With InJustDecodeBounds only the dimensions are read and normally no bitmap is
				// returned.
				var img = BitmapFactory.DecodeStream(imageStream, null, options);

				// Extract the image's original width and height from the decoded options
				var originalHeight = options.OutHeight;
				var originalWidth = options.OutWidth;

				img?.Dispose(); // We don't need this anymore

				// Rewinds so the caller, or the base service in the fallback, can read the stream
				// again.
				imageStream.TrySeekOrigin();

				return new Size(originalWidth, originalHeight);
			}
			catch
			{
			}

			imageStream.TrySeekOrigin();

			// Reached only if the native decode threw.
			return base.ImageService.GetImageSize(imageStream);
		}

		public override Size GetDisplayImageSize(Stream imageStream)
		{
			try
			{
				var imageSize = this.GetImageSize(imageStream);

				var height = imageSize.Height;
				var width = imageSize.Width;

				// Consider orientation 
				var exif = new ExifInterface(imageStream);
				imageStream.TrySeekOrigin();

				var orientation = (Orientation)exif.GetAttributeInt(ExifInterface.TagOrientation, (int)Orientation.Normal);

				// For 90 and 270 degree orientations the displayed width and height are swapped.
				if (orientation.HasFlag(Orientation.Rotate90) || 
					orientation.HasFlag(Orientation.Rotate270))
				{
					return new Size(height, width);
				}

				return new Size(width, height);
			}
			catch
			{ }

			imageStream.TrySeekOrigin();

			return base.GetDisplayImageSize(imageStream);
		}

		/// <summary>
		/// Returns the input stream itself when no reduction by at least 2 is possible; otherwise a
		/// stream over a temp file that is passed to the StreamDecorator along with the stream.
		/// </summary>
		public override Stream Downsample(Stream imageStream, int targetMaxPixelSize, FileFormatType? format = null, int quality = 75)
		{
			// Create an options object that will be used for decoding the image stream
			var options = new BitmapFactory.Options
			{
				InJustDecodeBounds = true
			};

			var img = BitmapFactory.DecodeStream(imageStream, null, options);

			// Calculate an appropriate inSampleSize that if passed to the decoder will result in a decoded image that closely fits within the specified targetMaxPixelSize variable value.			
			options.InSampleSize = CalculateInSampleSize(options, targetMaxPixelSize, targetMaxPixelSize);
			imageStream.TrySeekOrigin();

			// A sample size of 1 means the image already fits within targetMaxPixelSize.
			if (options.InSampleSize < 2)
			{
				return imageStream;
			}

			// Now with our inSample size calculated, decode the image itself.
			options.InJustDecodeBounds = false;

			img?.Dispose();

			img = BitmapFactory.DecodeStream(imageStream, null, options);
			imageStream.TrySeekOrigin();

			var temp = _fileService.CreateTempFile();

			using (var bitmapStream = temp.OpenWrite())
			{
				// Is this image png? We should preserve that then.
				var expectedFormat = GetExpectedncodedImageFormat(imageStream, format);

				img.Compress(expectedFormat, quality, bitmapStream);
			}

			img?.Dispose();

			return new StreamDecorator(temp.OpenRead(), temp);
		}

		#endregion
		
		#region Methods

		/// <summary>
		/// Returns a power of two, e.g. 4000x3000 with a 1000 limit: halves 2000x1500 give 1, 2,
		/// then 4 fails on 375 height, so 2 is returned.
		/// </summary>
		private static int CalculateInSampleSize(BitmapFactory.Options options, int reqWidth, int reqHeight)
		{
			// Raw height and width of image
			var height = options.OutHeight;
			var width = options.OutWidth;
			var inSampleSize = 1;

			if (height > reqHeight || width > reqWidth)
			{
				var halfHeight = height / 2;
				var halfWidth = width / 2;

				// Calculate the largest inSampleSize value that is a power of 2 and keeps both
				// height and width larger than the requested height and width.
				while (halfHeight / inSampleSize >= reqHeight &&
				       halfWidth / inSampleSize >= reqWidth)
				{
					inSampleSize *= 2;
				}
			}

			return inSampleSize;
		}

		/// <summary>
		/// Jpeg is used when the format is unknown or not Png, Jpeg or Webp.
		/// </summary>
		private static Bitmap.CompressFormat GetExpectedncodedImageFormat(Stream originalSource, FileFormatType? format = null)
		{
			if (!format.HasValue)
			{
				// Detection reads the stream, so it is rewound for later use.
				format = Common.Helper.ImageHelper.GetFormat(() => originalSource);
				originalSource.TrySeekOrigin();
			}

			// Is this image png or jpeg? We should preserve that then.
			var expectedFormat = Bitmap.CompressFormat.Jpeg;

			if (format.HasValue)
			{
				switch (format.Value)
				{
					case FileFormatType.Png:
						expectedFormat = Bitmap.CompressFormat.Png;
						break;
					case FileFormatType.Jpeg:
						expectedFormat = Bitmap.CompressFormat.Jpeg;
						break;
					case FileFormatType.Webp:
						expectedFormat = Bitmap.CompressFormat.WebpLossless;
						break;
					default:
						break;
				}
			}

			return expectedFormat;
		}

		#endregion
	}
}

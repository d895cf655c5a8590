/*
 * Video service stub for this platform: CanEncodeTo returns false for every stream and format
 * pair, and EncodeToAsync throws NotSupportedException, so a caller that checks CanEncodeTo first
 * never reaches the throwing path.
 */
using System;
using System.IO;
using System.Threading.Tasks;

using ApplicationService.Contract.File;
using Common.Contract;

namespace ApplicationService.Android.Media
{
	public class AndroidVideoService : Contract.Media.IVideoService
	{
		#region IVideoService Implementation

		public bool CanEncodeTo(Stream videoStream, FileFormatType inputVideoFileFormatType, FileFormatType outputVideoFileFormatType)
		{
			return false;
		}

		public Task<Stream> EncodeToAsync(Stream videoStream, FileFormatType inputVideoFileFormatType,
		    FileFormatType outputVideoFileFormatType)
		{
			throw new NotSupportedException();
		}

		#endregion
	}
}

/*
 * Reports document scanning as unsupported here: IsSupported is always false and ScanDocumentAsync
 * throws NotSupportedException on every call.
 */
using System;
using System.Threading.Tasks;

namespace ApplicationService.Android.Media
{
	public class AndroidDocumentScanningService : Contract.Media.IDocumentScanningService
	{
		#region IDocumentScanningService Implementation

		public bool IsSupported => false;

		public Task<Contract.Media.IDocumentScanResult> ScanDocumentAsync(Contract.Media.DocumentScanningConfiguration configuration)
		{
			throw new NotSupportedException();
		}

		#endregion
	}
}

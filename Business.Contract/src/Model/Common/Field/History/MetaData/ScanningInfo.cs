/*
 * Immutable record of one scan: its scanning type, a content hash and an optional extra object.
 * For NFC scans that extra is an NFCScanningInfoExtra.
 */
namespace Business.Contract.Model.Common.Field.History.MetaData
{
	public struct ScanningInfo
	{
		public ScanningInfo(ScanningType scanningType, string contentHash, object extra = null)
		{
			ScanningType = scanningType;
			ContentHash = contentHash;
			Extra = extra;
		}

		public ScanningType ScanningType { get; }
	
		public string ContentHash { get; }
	
		public object Extra { get; }
	}
}

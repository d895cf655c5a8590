/*
 * Describes how a field value was entered: manually, read-only or by scanning, with optional extra
 * data. The scan factories wrap a ScanningInfo as Extra. That ScanningInfo keeps the result of
 * ComputeSha256Hash on the scanned content rather than the content itself.
 */
using Common.Extension;

namespace Business.Contract.Model.Common.Field.History.MetaData
{
	public struct DataInputInfo : IDataInputInfo
	{
		public DataInputInfo(DataInputType dataInputType, object extra = null)
		{
			DataInputType = dataInputType;
			Extra = extra;
		}

		public DataInputType DataInputType { get; }
	
		public object Extra { get; }

		public static DataInputInfo Manual => new DataInputInfo(DataInputType.Manual);

		public static DataInputInfo ReadOnly => new DataInputInfo(DataInputType.ReadOnly);

		public static DataInputInfo FromQRCodeScanning(string qrCode)
		{
			// The ScanningInfo for this scan stores only the hashed QR code, not the raw code.
			return new DataInputInfo(DataInputType.Scan, new ScanningInfo(ScanningType.QRCode, qrCode.ComputeSha256Hash()));
		}

		public static DataInputInfo FromNFCTagScanning(byte[] tagIdentifier, string content)
		{
			// For an NFC scan, the tag identifier bytes become a hex string and go into
			// NFCScanningInfoExtra, nested as the ScanningInfo's Extra.
			return new DataInputInfo(
				DataInputType.Scan,
				new ScanningInfo(ScanningType.NFC, content.ComputeSha256Hash(), new NFCScanningInfoExtra(tagIdentifier.ToHexString()))
			);
		}
	}
}

/*
 * Immutable NFC tag identifier as text, used as the Extra of an NFC ScanningInfo.
 */
namespace Business.Contract.Model.Common.Field.History.MetaData
{
	public struct NFCScanningInfoExtra
	{
		public NFCScanningInfoExtra(string tagIdentifier)
		{
			TagIdentifier = tagIdentifier;
		}

		public string TagIdentifier { get; }
	}
}

/*
 * Mutable record of one link change: its action, link type and string value.
 */
namespace Business.Contract.Model.Common.Field.History.MetaData
{
	public struct LinkEvent
	{
		public LinkAction Action { get; set; }

		public LinkType Type { get; set; }

		public string Value { get; set; }
	}
}

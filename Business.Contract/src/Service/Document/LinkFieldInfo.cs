using Business.Contract.Model.Document;

namespace Business.Contract.Service.Document
{
	/// <summary>
	/// Points at the item and the field template a document should be added to.
	/// </summary>
	public struct LinkFieldInfo
	{
		/// <summary>
		/// The type of the item for the link.
		/// </summary>
		public ItemType ItemType { get; set; }

		/// <summary>
		/// The identifier for the item for the link.
		/// </summary>
		public string ItemId { get; set; }

		/// <summary>
		/// The field to add the document to.
		/// </summary>
		public string FieldTemplateId { get; set; }
	}
}

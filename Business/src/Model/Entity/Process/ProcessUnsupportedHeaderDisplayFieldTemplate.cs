using Business.Contract.Model.Common.Item.Template;

namespace Business.Model.Entity.Process
{
	/// <summary>
	/// The base implementation of an unsupported process header display field template
	/// </summary>
	internal class ProcessUnsupportedHeaderDisplayFieldTemplate : BaseProcessHeaderDisplayFieldTemplate
	{
		/// <inheritdoc />
		public ProcessUnsupportedHeaderDisplayFieldTemplate(string id) : base(id)
		{
			// The type is fixed at construction. Only the inherited UpdateFrom can change it
			// afterwards.
			FieldType = HeaderDisplayFieldType.Unknown;
		}
	}
}

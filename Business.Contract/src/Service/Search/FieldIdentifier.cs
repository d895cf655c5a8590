/*
 * Mutable key that names a field by entity template code, field id and version reference.
 */
namespace Business.Contract.Service.Search
{
	public struct FieldIdentifier
	{
		public string EntityTemplateCode { get; set; }

		public string FieldId { get; set; }

		public string VersionReference { get; set; }
	}
}

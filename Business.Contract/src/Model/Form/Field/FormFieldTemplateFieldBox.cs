using JetBrains.Annotations;

namespace Business.Contract.Model.Form.Field
{
	/// <summary>
	/// Placement, size and sort order of one box of a form field template; the id is marked not
	/// null.
	/// </summary>
	public struct FormFieldTemplateFieldBox
	{
		/// <summary>
		/// The unique identifier of the field box.
		/// </summary>
		[NotNull]
		public string Id;
		
		/// <summary>
		/// The x coordinate of the field box.
		/// </summary>
		public double X;
		
		/// <summary>
		/// The y coordinate of the field box.
		/// </summary>
		public double Y;
		
		/// <summary>
		/// The height of the field box.
		/// </summary>
		public double Height;
		
		/// <summary>
		/// The width of the field box.
		/// </summary>
		public double Width;
		
		/// <summary>
		/// The sort index of the field box.
		/// </summary>
		public int Sort;
		
		/// <summary>
		/// The attributes specific to the field box.
		/// </summary>
		[CanBeNull]
		public FormFieldTemplateFieldBoxAttribute? Attributes;

		/// <summary>
		/// Shows only the id, so other boxes with equal geometry can still be told apart.
		/// </summary>
		public override string ToString()
		{
			return $"FieldBox {{ Id = {Id} }}";
		}
	}
}

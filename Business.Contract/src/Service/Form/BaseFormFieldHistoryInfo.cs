/*
 * Base types for form field history entries. The non-generic base holds the field template and
 * metadata, which only subclasses can set. The generic base adds an abstract typed Value that each
 * subclass supplies.
 */
using Business.Contract.Model.Form.Field;
using Business.Contract.Model.Form.Field.MetaData;
using JetBrains.Annotations;

namespace Business.Contract.Service.Form
{
	public abstract class BaseFormFieldHistoryInfo : IFormFieldHistoryInfo
	{
		/// <inheritdoc />
		[NotNull]
		public IFormFieldTemplate FormFieldTemplate { get; protected set; }

		/// <inheritdoc />
		[CanBeNull]
		public IFormFieldHistoryMetaData MetaData { get; protected set; }
	}

	public abstract class BaseFormFieldHistoryInfo<TValue> : BaseFormFieldHistoryInfo, IFormFieldHistoryInfo<TValue>
	{
		/// <inheritdoc />
		[CanBeNull]
		public abstract TValue Value { get; }
	}
}

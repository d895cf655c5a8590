/*
 * Holds the field type shared by all process header display field templates and notifies only when
 * it really changes; subclasses extend synchronization by calling this UpdateFrom first and then
 * copying their own values.
 */
using Business.Contract.Model.Common.Item.Template;
using Business.Contract.Model.Process;

namespace Business.Model.Entity.Process
{
	/// <summary>
	/// The base implementation of a process header display field template
	/// </summary>
	internal abstract class BaseProcessHeaderDisplayFieldTemplate : BaseEntity, IProcessHeaderDisplayFieldTemplate, EntitySynchronizer.Contract.Entity.ISynchronizableEntity<IProcessHeaderDisplayFieldTemplate>
	{
		private HeaderDisplayFieldType _fieldType;

		public BaseProcessHeaderDisplayFieldTemplate(string id) : base(id)
		{
		}

		/// <inheritdoc />
		public HeaderDisplayFieldType FieldType
		{
			get =>
				_fieldType;
			set
			{
				if (_fieldType == value)
				{
					return;
				}

				_fieldType = value;
				RaisePropertyChanged();
			}
		}

		/// <inheritdoc />
		public void UpdateFrom(IProcessHeaderDisplayFieldTemplate entity)
		{
			// Only the field type is copied here; the Id stays the one given to the constructor.
			FieldType = entity.FieldType;
		}

		/// <inheritdoc />
		string EntitySynchronizer.Contract.Entity.IEntity.Id =>
			Id;
	}
}

using Business.Contract.Model.Process;

namespace Business.Model.Entity.Process
{
	/// <summary>
	/// The base implementation of a process header display field template that represents a process attribute
	/// </summary>
	internal class ProcessAttributeHeaderDisplayFieldTemplate : BaseProcessHeaderDisplayFieldTemplate, IProcessAttributeHeaderDisplayFieldTemplate, EntitySynchronizer.Contract.Entity.ISynchronizableEntity<IProcessAttributeHeaderDisplayFieldTemplate>
	{
		private ProcessHeaderDisplayAttribute _attribute;

		public ProcessAttributeHeaderDisplayFieldTemplate(string id) : base(id)
		{
		}

		/// <inheritdoc />
		public ProcessHeaderDisplayAttribute Attribute
		{
			get =>
				_attribute;
			set
			{
				// The enum compares by value, so reassigning the same attribute raises no change.
				if (_attribute == value)
				{
					return;
				}

				_attribute = value;
				RaisePropertyChanged();
			}
		}

		/// <inheritdoc />
		public void UpdateFrom(IProcessAttributeHeaderDisplayFieldTemplate entity)
		{
			// The base runs first, so FieldType is refreshed before Attribute.
			base.UpdateFrom(entity);
			Attribute = entity.Attribute;
		}

		/// <inheritdoc />
		string EntitySynchronizer.Contract.Entity.IEntity.Id =>
			Id;
	}
}

using Business.Contract.Model.Common.Item.Template;
using Business.Contract.Model.Process;

namespace Business.Model.Entity.Process
{
	/// <summary>
	/// The base implementation of a process header display field template that represents a text
	/// </summary>
	internal class ProcessTextHeaderDisplayFieldTemplate : BaseProcessHeaderDisplayFieldTemplate, IProcessTextHeaderDisplayFieldTemplate, EntitySynchronizer.Contract.Entity.ISynchronizableEntity<IProcessTextHeaderDisplayFieldTemplate>
	{
		private string _text;

		public ProcessTextHeaderDisplayFieldTemplate(string id) : base(id)
		{
		}

		/// <inheritdoc />
		public string Text
		{
			get =>
				_text;
			set
			{
				// string.Equals on two strings is ordinal and treats two nulls as equal, matching
				// the other text properties.
				if (string.Equals(_text, value))
				{
					return;
				}

				_text = value;
				RaisePropertyChanged();
			}
		}

		/// <inheritdoc />
		public void UpdateFrom(IProcessTextHeaderDisplayFieldTemplate entity)
		{
			// The base runs first, so FieldType is refreshed before Text.
			base.UpdateFrom(entity);
			Text = entity.Text;
		}

		/// <inheritdoc />
		string EntitySynchronizer.Contract.Entity.IEntity.Id =>
			Id;
	}
}

/*
 * Ties a header display field to a form field template and a form template code, on top of the
 * shared field type. UpdateFrom copies the field type through the base first and then these two
 * values, and each setter raises a notification only when its value changes.
 */
using System;
using Business.Contract.Model.Form.Field;
using Business.Contract.Model.Process;

namespace Business.Model.Entity.Process
{
	/// <summary>
	/// The base implementation of a process header display field template that represents form item
	/// </summary>
	internal class ProcessFieldHeaderDisplayFieldTemplate : BaseProcessHeaderDisplayFieldTemplate, IProcessFieldHeaderDisplayFieldTemplate, EntitySynchronizer.Contract.Entity.ISynchronizableEntity<IProcessFieldHeaderDisplayFieldTemplate>
	{
		private IFormFieldTemplate _fieldTemplate;
		private string _formTemplateCode;

		public ProcessFieldHeaderDisplayFieldTemplate(string id) : base(id)
		{
		}

		/// <inheritdoc />
		public IFormFieldTemplate FieldTemplate
		{
			get =>
				_fieldTemplate;
			set
			{
				if (Equals(_fieldTemplate, value))
				{
					return;
				}

				_fieldTemplate = value;
				RaisePropertyChanged();
			}
		}

		/// <inheritdoc />
		public string FormTemplateCode
		{
			get => 
				_formTemplateCode;
			set
			{
				// Ordinal comparison: "Form1" and "form1" are different codes, so switching
				// between them raises a change.
				if (String.Equals(_formTemplateCode, value, StringComparison.Ordinal))
				{
					return;
				}

				_formTemplateCode = value;
				RaisePropertyChanged();
			}
		}

		/// <inheritdoc />
		public void UpdateFrom(IProcessFieldHeaderDisplayFieldTemplate entity)
		{
			base.UpdateFrom(entity);
			FieldTemplate = entity.FieldTemplate;
			FormTemplateCode = entity.FormTemplateCode;
		}

		/// <inheritdoc />
		string EntitySynchronizer.Contract.Entity.IEntity.Id =>
			Id;
	}
}

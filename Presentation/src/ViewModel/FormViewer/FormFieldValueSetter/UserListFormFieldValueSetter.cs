/*
 * Records a user as the value of a user list form field. The user is serialized into a field
 * history value and paired with metadata built from the user and the data input info. If the
 * field's latest history already holds the same value and equivalent metadata, nothing is recorded
 * and the task yields false; otherwise a string-based history entry is added to the supplied
 * setter session and the task yields true. The work runs synchronously and returns an already
 * completed task.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Business.Contract.Factory.Form.Field.History.MetaData;
using Business.Contract.Helper.Field.Form;
using Business.Contract.Model.Common.Field.History.MetaData;
using Business.Contract.Model.Form;
using Business.Contract.Model.Form.Field;
using Business.Contract.Model.Form.Field.MetaData;
using Business.Contract.Model.User;
using Business.Contract.Service.Form;
using Common.Contract.Logger;
using Common.Extension;
using EntitySynchronizer.Contract.Entity;
using Presentation.Extension.Entity.Form;

namespace Presentation.ViewModel.FormViewer.FormFieldValueSetter
{
	public class UserListFormFieldValueSetter : BaseFormFieldValueSetter<IUser>
	{
		public UserListFormFieldValueSetter(ILogger logger, IFormFieldTemplateHelper fieldTemplateHelper,
			IFormFieldHistoryMetaDataFactory formFieldHistoryMetaDataFactory,
			Func<IFormFieldValueSetterSession> formFieldValueSetterSessionFactory) : base(logger,
			fieldTemplateHelper, formFieldHistoryMetaDataFactory, formFieldValueSetterSessionFactory)
		{
		}

		public override Task<bool> SetFieldValueAsync(IForm form, FormFieldWrapper formField, IEnumerable<FormFieldWrapper> allFormFields, IUser user, IDataInputInfo dataInputInfo,
			IFormFieldValueSetterSession formFieldValueSetterSession, IComputationInfo computationInfo = null)
		{
			// The UserList content type check runs before the user is validated or anything is
			// serialized.
			CheckContentType(formField, FormFieldTemplateContentType.UserList);
			var formFieldTemplate = formField.FormFieldTemplate;

			user.AssertNotNull("user");

			Logger.Debug($"Setting field value [FormId: {form.Id}, FormTemplateId: {formFieldTemplate.Id}, UserId: {user.Id}]");

			var serializedFieldHistoryValue = FieldTemplateHelper.SerializeFieldHistoryValue(formFieldTemplate, user);

			var metaData = FormFieldHistoryMetaDataFactory.CreateUserListFormFieldHistoryMetaData(user, dataInputInfo);

			// Both must match to skip: an unchanged serialized value whose metadata carries a
			// different UserId still falls through and records a new history entry.
			if (AreSameFieldHistoryValue(formField.LatestFormFieldHistory, serializedFieldHistoryValue) &&
				AreSameFieldHistoryMetaData(formField.LatestFormFieldHistory?.MetaData, metaData))
			{
				Logger.Trace($"Latest field history for {formFieldTemplate?.ToLogString()}] is already set to value {formField.LatestFormFieldHistory?.RawValue}");
				// False tells the caller that no history entry was added to the session.
				return Task.FromResult(false);
			}

			var formFieldHistoryCreationInfo = new StringBasedFormFieldHistoryInfo(formFieldTemplate,
				serializedFieldHistoryValue, metaData);

			// The entry is only queued on the session; true reports that something was queued.
			formFieldValueSetterSession.AddFieldHistoryInfo(form, formFieldHistoryCreationInfo);

			return Task.FromResult(true);
		}

		/// <summary>
		/// Adds a UserId comparison on top of the base metadata comparison, which must pass first.
		/// </summary>
		protected override bool AreSameFieldHistoryMetaData(IFormFieldHistoryMetaData currentFormFieldHistoryMetaData, IFormFieldHistoryMetaData newFormFieldHistoryMetaData)
		{ 
			if(!base.AreSameFieldHistoryMetaData(currentFormFieldHistoryMetaData, newFormFieldHistoryMetaData))
				return false;

			// The as casts give null for metadata that is not user list metadata, and the
			// null-conditional reads then give null UserIds.
			var currentUserListFormFieldHistoryMetaData = currentFormFieldHistoryMetaData as IUserListFormFieldHistoryMetaData;
			var newUserListFormFieldHistoryMetaData = newFormFieldHistoryMetaData as IUserListFormFieldHistoryMetaData;

			// Two null UserIds compare equal, so metadata lacking user list data on both sides
			// counts as the same once the base check passes; for example UserId 7 against 7 is the
			// same, 7 against 8 is not.
			return currentUserListFormFieldHistoryMetaData?.UserId == newUserListFormFieldHistoryMetaData?.UserId;
		}
	}
}

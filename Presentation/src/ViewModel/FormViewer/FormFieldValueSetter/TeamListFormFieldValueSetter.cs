/*
 * Sets a team-list field from a team object. It serializes the team through the template and
 * builds history metadata from the team and dataInputInfo. It queues a new history entry in the
 * caller's session unless the latest history already matches. The duplicate test is widened by an
 * override that also compares the TeamId held in the metadata. The completed Task holds true when
 * an entry was added.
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
using Business.Contract.Model.Team;
using Business.Contract.Service.Form;
using Common.Contract.Logger;
using Common.Extension;
using EntitySynchronizer.Contract.Entity;
using Presentation.Extension.Entity.Form;

namespace Presentation.ViewModel.FormViewer.FormFieldValueSetter
{
    public class TeamListFormFieldValueSetter : BaseFormFieldValueSetter<ITeam>
    {
        public TeamListFormFieldValueSetter(ILogger logger, IFormFieldTemplateHelper fieldTemplateHelper, IFormFieldHistoryMetaDataFactory formFieldHistoryMetaDataFactory, Func<IFormFieldValueSetterSession> formFieldValueSetterSessionFactory)
            : base(logger, fieldTemplateHelper, formFieldHistoryMetaDataFactory, formFieldValueSetterSessionFactory)
        {
        }

        /// <summary>
        /// The computationInfo argument is accepted but not passed to the metadata factory, so only
        /// the team and dataInputInfo shape the metadata.
        /// </summary>
        public override Task<bool> SetFieldValueAsync(IForm form, FormFieldWrapper formField, IEnumerable<FormFieldWrapper> allFormFields, ITeam team, IDataInputInfo dataInputInfo, IFormFieldValueSetterSession formFieldValueSetterSession, IComputationInfo computationInfo = null)
        {
            CheckContentType(formField, FormFieldTemplateContentType.TeamList);

            var formFieldTemplate = formField.FormFieldTemplate;

            // Checked before team.Id is read for logging and before the team is serialized. This
            // check is why a null team cannot reach those uses.
            team.AssertNotNull(nameof(team));

            Logger.Debug($"Setting field value [FormId: {form.Id}, FormTemplateId: {formFieldTemplate.Id}, TeamId: {team.Id}]");

            var fieldHistoryValue = FieldTemplateHelper.SerializeFieldHistoryValue(formFieldTemplate, team);

            var formFormFieldMetaData = FormFieldHistoryMetaDataFactory.CreateTeamListFormFieldHistoryMetaData(team, dataInputInfo);
            // Returns false, leaving the session unchanged, when the serialized team and the
            // metadata, including TeamId, both equal the latest history.
            if (AreSameFieldHistoryValue(formField.LatestFormFieldHistory, fieldHistoryValue) && AreSameFieldHistoryMetaData(formField.LatestFormFieldHistory?.MetaData, formFormFieldMetaData))
            {
                Logger.Trace($"Latest field history for {formFieldTemplate?.ToLogString()}] is already set to value {formField.LatestFormFieldHistory?.RawValue}");

                return Task.FromResult(false);
            }

            var fieldHistoryInfo = new StringBasedFormFieldHistoryInfo(formFieldTemplate, fieldHistoryValue, formFormFieldMetaData);
            formFieldValueSetterSession.AddFieldHistoryInfo(form, fieldHistoryInfo);

            return Task.FromResult(true);
        }

        /// <summary>
        /// Runs the base comparison first. It then reads TeamId from each side through the
        /// team-list metadata interface.
        /// </summary>
        protected override bool AreSameFieldHistoryMetaData(IFormFieldHistoryMetaData currentFormFieldHistoryMetaData, IFormFieldHistoryMetaData newFormFieldHistoryMetaData)
        {
            if (!base.AreSameFieldHistoryMetaData(currentFormFieldHistoryMetaData, newFormFieldHistoryMetaData))
            {
                return false;
            }

            // If a side is not team-list metadata, its id is null. Two such sides compare equal,
            // while one null against a real id compares different and leads to a new entry.
            var currentTeamId = (currentFormFieldHistoryMetaData as ITeamListFormFieldHistoryMetaData)?.TeamId;
            var teamId = (newFormFieldHistoryMetaData as ITeamListFormFieldHistoryMetaData)?.TeamId;

            return currentTeamId == teamId;
        }
    }
}

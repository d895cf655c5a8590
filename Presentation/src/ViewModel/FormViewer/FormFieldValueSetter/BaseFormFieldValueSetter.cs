/*
 * Holds the shared flow for writing a field value, or clearing it, as a new field history entry.
 * Each public entry point first requires the field to be editable. It then uses the caller's
 * session or, when none is given, creates one from the factory and commits it itself once the work
 * is queued. Subclasses supply the value-specific step through the abstract SetFieldValueAsync
 * overload, which queues a history info on the session. Before anything is queued, the latest
 * history's value and metadata are compared with the new ones. A write that would change neither
 * is skipped and reported as false.
 */
using System;
using System.Collections.Generic;
using System.Reactive.Linq;
using System.Threading.Tasks;
using Business.Contract.Factory.Form.Field.History.MetaData;
using Business.Contract.Helper.Field.Form;
using Business.Contract.Model.Common.Field.History.MetaData;
using Business.Contract.Model.Form;
using Business.Contract.Model.Form.Field;
using Business.Contract.Model.Form.Field.MetaData;
using Business.Contract.Service.Form;
using Common.Contract.Logger;
using Common.Extension;
using Presentation.Extension.Entity.Form;

namespace Presentation.ViewModel.FormViewer.FormFieldValueSetter
{
    public abstract class BaseFormFieldValueSetter<TFormFieldValue> : IFormFieldValueSetter<TFormFieldValue>
    {
        private readonly ILogger _logger;
        private readonly IFormFieldTemplateHelper _fieldTemplateHelper;
        private readonly IFormFieldHistoryMetaDataFactory _formFieldHistoryMetaDataFactory;
        private readonly Func<IFormFieldValueSetterSession> _formFieldValueSetterSessionFactory;

        protected BaseFormFieldValueSetter(ILogger logger, IFormFieldTemplateHelper fieldTemplateHelper, IFormFieldHistoryMetaDataFactory formFieldHistoryMetaDataFactory, Func<IFormFieldValueSetterSession> formFieldValueSetterSessionFactory)
        {
            logger.AssertNotNull(nameof(logger));
            fieldTemplateHelper.AssertNotNull(nameof(fieldTemplateHelper));
            formFieldHistoryMetaDataFactory.AssertNotNull(nameof(formFieldHistoryMetaDataFactory));
            formFieldValueSetterSessionFactory.AssertNotNull(nameof(formFieldValueSetterSessionFactory));

            _logger = logger;
            _fieldTemplateHelper = fieldTemplateHelper;
            _formFieldHistoryMetaDataFactory = formFieldHistoryMetaDataFactory;
            _formFieldValueSetterSessionFactory = formFieldValueSetterSessionFactory;
        }

        protected ILogger Logger => _logger;
        protected IFormFieldTemplateHelper FieldTemplateHelper => _fieldTemplateHelper;
        protected IFormFieldHistoryMetaDataFactory FormFieldHistoryMetaDataFactory => _formFieldHistoryMetaDataFactory;
        protected Func<IFormFieldValueSetterSession> FormFieldValueSetterSessionFactory => _formFieldValueSetterSessionFactory;

        public virtual async Task<bool> ClearFieldValueAsync(IForm form, FormFieldWrapper formField, IEnumerable<FormFieldWrapper> allFormFields, IDataInputInfo dataInputInfo, IComputationInfo computationInfo = null, IFormFieldValueSetterSession formFieldValueSetterSession = null)
        {
            IFormFieldTemplate formFieldTemplate = formField.FormFieldTemplate;

            // Recorded before the null check replaces the argument, because after that the
            // parameter no longer shows whether the caller owns the session.
            bool autoCommitSession = formFieldValueSetterSession == null;
            if (formFieldValueSetterSession == null)
            {
                formFieldValueSetterSession = _formFieldValueSetterSessionFactory();
            }

            // FirstAsync takes the current value of the editability observable. A non-editable
            // field returns false, and nothing is queued or committed.
            if (!await formField.IsEditable.FirstAsync())
            {
                Logger.Debug($"Will not set a value to a non editable form field [Id: {formFieldTemplate.Id}]");
                return false;
            }

            Logger.Debug($"Clearing field [FormId: {form.Id}, FormTemplateId: {formFieldTemplate.Id}]");

            IFormFieldHistoryMetaData newFormFieldHistoryMetaData = CreateEmptyFieldHistoryMetaData(dataInputInfo, computationInfo);
            // Decides whether the field is already empty. Image histories count as empty when
            // their Value is null. Other histories count as empty when their raw value is empty,
            // and a null raw value or a missing latest history is treated as empty too.
            if (formField.LatestFormFieldHistory is IImageFormFieldHistory imageFormFieldHistory ?  imageFormFieldHistory.Value == null : AreSameFieldHistoryValue(formField.LatestFormFieldHistory, string.Empty))
            {
                // An empty value alone is not enough to skip: the metadata must also match.
                // Clearing an already empty field with different input or computation info
                // therefore still writes a new entry.
                if (AreSameFieldHistoryMetaData(formField.LatestFormFieldHistory?.MetaData, newFormFieldHistoryMetaData))
                {
                    Logger.Trace("Latest field history for " + formFieldTemplate?.ToLogString() + "] is already empty");
                    return false;
                }
            }

            EmptyFormFieldHistoryInfo emptyFormFieldHistoryInfo = new EmptyFormFieldHistoryInfo(formFieldTemplate, newFormFieldHistoryMetaData);
            // Only queues the entry on the session. It is not persisted until CommitAsync runs,
            // either below or by the caller who owns the session.
            formFieldValueSetterSession.AddFieldHistoryInfo(form, emptyFormFieldHistoryInfo, false);

            if (autoCommitSession)
            {
                await formFieldValueSetterSession.CommitAsync();
            }

            return true;
        }

        public async Task<bool> SetFieldValueAsync(IForm form, FormFieldWrapper formField, IEnumerable<FormFieldWrapper> allFormFields, TFormFieldValue value, IDataInputInfo dataInputInfo, IComputationInfo computationInfo = null, IFormFieldValueSetterSession formFieldValueSetterSession = null)
        {
            if (!await formField.IsEditable.FirstAsync())
            {
                Logger.Debug($"Will not set a value to a non editable form field [Id: {formField.FormFieldTemplate.Id}]");
                return false;
            }

            bool autoCommitSession = formFieldValueSetterSession == null;

            if (formFieldValueSetterSession == null)
            {
                formFieldValueSetterSession = _formFieldValueSetterSessionFactory();
            }

            // Resolves to the abstract overload because the session is passed in the sixth
            // position, where this overload expects the computation info.
            bool result = await SetFieldValueAsync(form, formField, allFormFields, value, dataInputInfo, formFieldValueSetterSession, computationInfo);

            if (autoCommitSession)
            {
                await formFieldValueSetterSession.CommitAsync();
            }

            return result;
        }

        /// <summary>
        /// Called with a non-null session from the public overload, which commits afterwards when
        /// it created the session itself.
        /// </summary>
        public abstract Task<bool> SetFieldValueAsync(IForm form, FormFieldWrapper formField, IEnumerable<FormFieldWrapper> allFormFields, TFormFieldValue value, IDataInputInfo dataInputInfo, IFormFieldValueSetterSession formFieldValueSetterSession, IComputationInfo computationInfo = null);

        protected virtual IFormFieldHistoryMetaData CreateEmptyFieldHistoryMetaData(IDataInputInfo dataInputInfo, IComputationInfo computationInfo)
        {
            return FormFieldHistoryMetaDataFactory.CreateEmptyFormFieldHistoryMetaData(dataInputInfo, computationInfo);
        }

        protected void CheckContentType(FormFieldWrapper formFieldWrapper, FormFieldTemplateContentType expectedType)
        {
            CheckContentType(formFieldWrapper.FormFieldTemplate, expectedType);
        }

        protected void CheckContentType(IFormFieldTemplate formFieldTemplate, FormFieldTemplateContentType expectedType)
        {
            CheckContentType(formFieldTemplate.ContentType, expectedType);
        }


        /// <summary>
        /// Throws a plain Exception on mismatch, so using a setter on the wrong kind of field
        /// raises an exception instead of returning false.
        /// </summary>
        protected void CheckContentType(FormFieldTemplateContentType formFieldTemplateContentType, FormFieldTemplateContentType expectedContentType)
        {
            if (formFieldTemplateContentType != expectedContentType)
            {
                throw new Exception("Wrong form field content type.");
            }
        }

        /// <summary>
        /// Compares raw strings with null and empty treated alike. A missing history or a null raw
        /// value against an empty new value gives true. "a" against "A" gives false, because string
        /// equality is ordinal and case-sensitive.
        /// </summary>
        protected virtual bool AreSameFieldHistoryValue(IFormFieldHistory currentFormFieldHistory, string newValue)
        {
            string currentValue = currentFormFieldHistory?.RawValue;

            if (currentValue == null)
            {
                currentValue = string.Empty;
            }

            if (newValue == null)
            {
                newValue = string.Empty;
            }

            return currentValue == newValue;
        }

        protected virtual bool AreSameFieldHistoryMetaData(IFormFieldHistoryMetaData currentFormFieldHistoryMetaData, IFormFieldHistoryMetaData newFormFieldHistoryMetaData)
        {
            // Two missing metadata count as the same. If only one is missing, the null-conditional
            // reads below compare it as having no input info and no computation info.
            if (currentFormFieldHistoryMetaData == null && newFormFieldHistoryMetaData == null)
            {
                return true;
            }

            IDataInputInfo currentDataInputInfo = currentFormFieldHistoryMetaData?.DataInputInfo;
            IDataInputInfo newDataInputInfo = newFormFieldHistoryMetaData?.DataInputInfo;

            // A missing data input info or type counts as Manual. So null metadata and metadata
            // with a Manual input and no Extra compare equal here.
            if ( (currentDataInputInfo?.DataInputType ?? DataInputType.Manual) != (newDataInputInfo?.DataInputType ?? DataInputType.Manual)
                || currentDataInputInfo?.Extra != newDataInputInfo?.Extra)
            {
                return false;
            }

            // Computation info exists only on metadata implementing
            // IComputableFormFieldHistoryMetaData. Unlike the input type, a missing one stays null
            // rather than getting a default before IsComputed and ComputationError are compared.
            IComputationInfo currentComputationInfo = (currentFormFieldHistoryMetaData as IComputableFormFieldHistoryMetaData)?.ComputationInfo;
            IComputationInfo newComputationInfo = (newFormFieldHistoryMetaData as IComputableFormFieldHistoryMetaData)?.ComputationInfo;

            if (currentComputationInfo?.IsComputed != newComputationInfo?.IsComputed)
            {
                return false;
            }

            if (currentComputationInfo?.ComputationError != newComputationInfo?.ComputationError)
            {
                return false;
            }

            return true;
        }
    }
}

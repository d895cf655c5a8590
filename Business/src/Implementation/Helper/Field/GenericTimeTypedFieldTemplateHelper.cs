/*
 * Specialises the shared date helper for time-only fields. Construction forwards the culture
 * helper, content type and both metadata selectors to BaseDateTypedFieldTemplateHelper, and the
 * one override decides where the time value comes from in history metadata.
 */
using Business.Contract.Model.Common.Field.History;
using Business.Contract.Model.Common.Field.History.MetaData;
using Business.Contract.Model.Common.Field.Template;
using Common.Contract.Helper;
using System;

namespace Business.Implementation.Helper.Field
{
    internal class GenericTimeTypedFieldTemplateHelper<TFieldTemplate, TFieldHistory, TContentType, TFieldTemplateMetaData,
            TFieldHistoryMetaData> :
        BaseDateTypedFieldTemplateHelper<TFieldTemplate, TFieldHistory, TContentType, TFieldTemplateMetaData,
            TFieldHistoryMetaData>
        where TFieldTemplate : IFieldTemplate
        where TFieldHistory : IFieldHistory
    {
        public GenericTimeTypedFieldTemplateHelper(ICultureInfoHelper cultureInfoHelper,
            TContentType handlingFieldContentType, Func<TFieldTemplate, TFieldTemplateMetaData> templateMetaDataSelector,
            Func<TFieldHistory, TFieldHistoryMetaData> historyMetaDataSelector) : base(
            cultureInfoHelper, handlingFieldContentType, templateMetaDataSelector, historyMetaDataSelector)
        {
        }

        /// <summary>
        /// Returns the Time of metadata that implements ITimeFieldHistoryMetaData. Anything else
        /// yields null, including null metadata, because the is test is false for null.
        /// </summary>
        protected override DateTime? GetDateTimeFromMetaData(TFieldHistoryMetaData fieldHistoryMetaData)
        {
            if (!(fieldHistoryMetaData is ITimeFieldHistoryMetaData timeMetaData))
                return null;

            return timeMetaData.Time;
        }
    }
}

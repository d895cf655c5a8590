/*
 * Supplies the date for the shared date helper by reading the DateTime property of history
 * metadata that implements IDateTimeFieldHistoryMetaData. The base class does the rest: it picks
 * the history metadata with its selector, calls the override below only when DateTime or DateTime?
 * is requested, and formats values with the template's format and the current culture. The
 * constructor just forwards its arguments, so the base's null checks on the culture helper and
 * both selectors apply here.
 */
using System;
using Business.Contract.Helper.Field;
using Business.Contract.Model;
using Business.Contract.Model.Common.Field;
using Business.Contract.Model.Common.Field.History;
using Business.Contract.Model.Common.Field.History.MetaData;
using Business.Contract.Model.Common.Field.Template;
using Business.Contract.Model.Common.Field.Template.MetaData;
using Common.Contract.Helper;
using Common.Extension;

namespace Business.Implementation.Helper.Field
{
    /// <summary>
    /// Reads the DateTime property from metadata implementing IDateTimeFieldHistoryMetaData.
    /// </summary>
    internal class GenericDateTimeTypedFieldTemplateHelper<TFieldTemplate, TFieldHistory, TContentType, TFieldTemplateMetaData, TFieldHistoryMetaData> : BaseDateTypedFieldTemplateHelper<TFieldTemplate, TFieldHistory, TContentType, TFieldTemplateMetaData, TFieldHistoryMetaData>
        where TFieldTemplate : IFieldTemplate
        where TFieldHistory : IFieldHistory
    {
        public GenericDateTimeTypedFieldTemplateHelper(
            ICultureInfoHelper cultureInfoHelper,
            TContentType handlingFieldContentType,
            Func<TFieldTemplate, TFieldTemplateMetaData> templateMetaDataSelector,
            Func<TFieldHistory, TFieldHistoryMetaData> historyMetaDataSelector
        )
            : base(cultureInfoHelper, handlingFieldContentType, templateMetaDataSelector, historyMetaDataSelector) { }

        /// <summary>
        /// The base passes in whatever the history selector returned; a null result here makes
        /// extraction give DateTime.MinValue or null, with false.
        /// </summary>
        protected override DateTime? GetDateTimeFromMetaData(TFieldHistoryMetaData fieldHistoryMetaData)
        {
            // Any other metadata shape, including null, gives no date, so extraction returns
            // false.
            if (!(fieldHistoryMetaData is IDateTimeFieldHistoryMetaData dateTimeFieldHistoryMetaData))
                return default;

            return dateTimeFieldHistoryMetaData.DateTime;
        }
    }
}

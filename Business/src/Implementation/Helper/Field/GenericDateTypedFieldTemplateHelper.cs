/*
 * Supplies the date for the shared date helper by reading the Date property of history metadata
 * that implements IDateFieldHistoryMetaData; it matches the DateTime sibling except for that
 * interface and property. The base class picks the metadata through its selector, calls the
 * override below only for DateTime or DateTime? requests, and handles formatting. Construction
 * only forwards arguments, so the base's null checks on the culture helper and both selectors
 * apply.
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
    /// Reads the Date property from metadata implementing IDateFieldHistoryMetaData.
    /// </summary>
    internal class GenericDateTypedFieldTemplateHelper<TFieldTemplate, TFieldHistory, TContentType, TFieldTemplateMetaData, TFieldHistoryMetaData> : BaseDateTypedFieldTemplateHelper<TFieldTemplate, TFieldHistory, TContentType, TFieldTemplateMetaData, TFieldHistoryMetaData>
        where TFieldTemplate : IFieldTemplate
        where TFieldHistory : IFieldHistory
    {
        public GenericDateTypedFieldTemplateHelper(
            ICultureInfoHelper cultureInfoHelper,
            TContentType handlingFieldContentType,
            Func<TFieldTemplate, TFieldTemplateMetaData> templateMetaDataSelector,
            Func<TFieldHistory, TFieldHistoryMetaData> historyMetaDataSelector
        )
            : base(cultureInfoHelper, handlingFieldContentType, templateMetaDataSelector, historyMetaDataSelector) { }

        /// <summary>
        /// A non-null result makes extraction return true with that date; null gives false.
        /// </summary>
        protected override DateTime? GetDateTimeFromMetaData(TFieldHistoryMetaData fieldHistoryMetaData)
        {
            // Metadata of any other type, or null, gives no date, so extraction reports failure.
            if (!(fieldHistoryMetaData is IDateFieldHistoryMetaData dateFieldHistoryMetaData))
                return default;

            return dateFieldHistoryMetaData.Date;
        }
    }
}

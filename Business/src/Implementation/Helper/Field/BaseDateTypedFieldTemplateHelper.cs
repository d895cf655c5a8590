/*
 * Base for field helpers whose values are dates. A subclass supplies how a history entry's
 * metadata yields a DateTime?, and this class turns that into typed values and formatted text. Two
 * selector delegates given at construction pick the metadata out of a template or out of a history
 * entry. Reading goes from the history selector to GetDateTimeFromMetaData. Writing goes from the
 * template selector to GetFormat, then GetCalendar, then DateTime.ToString. Subclasses can
 * override GetFormat and GetCalendar to change how dates are written.
 */
using Business.Contract.Helper.Field;
using Business.Contract.Model.Common.Field.History;
using Business.Contract.Model.Common.Field.History.MetaData;
using Business.Contract.Model.Common.Field.Template;
using Business.Contract.Model.Common.Field.Template.MetaData;
using Business.Helper.Field;
using Common.Contract.Helper;
using Common.Extension;
using System;
using System.Globalization;

namespace Business.Implementation.Helper.Field
{
    internal abstract class BaseDateTypedFieldTemplateHelper<TFieldTemplate, TFieldHistory, TContentType, TFieldTemplateMetaData, TFieldHistoryMetaData> : ITypedFieldTemplateHelper<TFieldTemplate, TFieldHistory, TContentType>
        where TFieldTemplate : IFieldTemplate
        where TFieldHistory : IFieldHistory
    {
        private readonly TContentType _handlingFieldContentType;

        private readonly ICultureInfoHelper _cultureInfoHelper;

        private readonly Func<TFieldTemplate, TFieldTemplateMetaData> _templateMetaDataSelector;

        private readonly Func<TFieldHistory, TFieldHistoryMetaData> _historyMetaDataSelector;

        protected BaseDateTypedFieldTemplateHelper(
            ICultureInfoHelper cultureInfoHelper,
            TContentType handlingFieldContentType,
            Func<TFieldTemplate, TFieldTemplateMetaData> templateMetaDataSelector,
            Func<TFieldHistory, TFieldHistoryMetaData> historyMetaDataSelector
        )
        {
            // The three services are checked here, so a missing one fails at construction rather
            // than on first use; the content type is stored unchecked.
            cultureInfoHelper.AssertNotNull(nameof(cultureInfoHelper));
            templateMetaDataSelector.AssertNotNull(nameof(templateMetaDataSelector));
            historyMetaDataSelector.AssertNotNull(nameof(historyMetaDataSelector));

            _cultureInfoHelper = cultureInfoHelper;
            _handlingFieldContentType = handlingFieldContentType;

            _templateMetaDataSelector = templateMetaDataSelector;

            _historyMetaDataSelector = historyMetaDataSelector;
        }

        public TContentType HandlingFieldContentType => _handlingFieldContentType;

        public bool TryExtractFieldHistoryValue<TValue>(
            TFieldTemplate fieldTemplate,
            TFieldHistory fieldHistory,
            out TValue value
        )
        {
            // Only DateTime and DateTime? are handled; any other TValue gives default and false
            // without calling the history selector.
            if (typeof(TValue) == typeof(DateTime) || typeof(TValue) == typeof(DateTime?))
            {
                var fieldHistoryMetaData = _historyMetaDataSelector(fieldHistory);

                var dateTime = GetDateTimeFromMetaData(fieldHistoryMetaData);

                if (typeof(TValue) == typeof(DateTime))
                {
                    // For plain DateTime a missing date still yields a value, DateTime.MinValue,
                    // so callers must rely on the returned flag; the nullable case below gives
                    // null instead.
                    value = (TValue) Convert.ChangeType(dateTime ?? DateTime.MinValue, typeof(TValue));

                    return dateTime.HasValue;
                }

                if (typeof(TValue) == typeof(DateTime?))
                {
                    value = dateTime == null ? default : (TValue) (object) dateTime;

                    return dateTime.HasValue;
                }
            }

            value = default;

            return false;
        }

        /// <summary>
        /// Writes the date as the template's format shows it in the current culture (localized
        /// where possible, with the template's calendar); null gives null.
        /// </summary>
        public string SerializeFieldHistoryValue<TValue>(TFieldTemplate fieldTemplate, TValue value)
        {
            // Only a null DateTime? or a null reference reaches this; a boxed DateTime? that has a
            // value matches the DateTime pattern below.
            if (value == null)
                return null;
            if (!(value is DateTime dateTime))
                throw new Exception($"Incompatible value type: {typeof(TValue).Name} for content type: {HandlingFieldContentType}");

            // TryLocalize may swap the current culture for another one; when it fails, the current
            // culture is used as is.
            var locale = _cultureInfoHelper.TryLocalize(CultureInfo.CurrentCulture, out var localizedCulture) ? localizedCulture : CultureInfo.CurrentCulture;
            // The clone is writable, since setting Calendar on a read-only culture such as
            // CultureInfo.CurrentCulture throws; the calendar set must also be one the culture
            // accepts.
            var culture = (CultureInfo) locale.Clone();
            culture.DateTimeFormat.Calendar = GetCalendar(fieldTemplate, locale);
            // An empty format from GetFormat makes ToString use the culture's general "G" pattern.
            return dateTime.ToString(GetFormat(fieldTemplate), culture);
        }

        protected abstract DateTime? GetDateTimeFromMetaData(TFieldHistoryMetaData fieldHistoryMetaData);

        protected virtual string GetFormat(TFieldTemplate formFieldTemplate)
        {
            // Templates whose metadata carries no format get an empty string, which falls back to
            // the general pattern when writing.
            if (!(_templateMetaDataSelector(formFieldTemplate) is IFormatProviderFieldTemplateMetaData formatProviderFieldTemplateMetaData))
                return string.Empty;

            return formatProviderFieldTemplateMetaData.Format;
        }

        /// <summary>
        /// By default the chosen culture's own calendar is kept; SerializeFieldHistoryValue still
        /// assigns it to the clone.
        /// </summary>
        protected virtual Calendar GetCalendar(TFieldTemplate formFieldTemplate, CultureInfo locale)
        {
            return locale.Calendar;
        }
    }
}

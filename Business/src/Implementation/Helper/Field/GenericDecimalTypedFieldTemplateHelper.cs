/*
 * Handles decimal field values kept as the raw text of a history entry. Reading parses RawValue
 * into decimal or decimal?, and writing formats with the invariant culture. Parsing accepts a
 * comma as well as a dot as the decimal separator. When the text holds a comma, the French culture
 * is tried first; the invariant culture is used otherwise, or when that attempt fails.
 */
using Business.Contract.Helper.Field;
using Business.Contract.Model.Common.Field.History;
using Business.Contract.Model.Common.Field.Template;
using Business.Helper.Field;
using Common.Extension;
using System;
using System.Globalization;

namespace Business.Implementation.Helper.Field
{
    internal class GenericDecimalTypedFieldTemplateHelper<TFieldTemplate, TFieldHistory, TContentType, TFieldTemplateMetaData> : ITypedFieldTemplateHelper<TFieldTemplate, TFieldHistory, TContentType>
        where TFieldTemplate : IFieldTemplate
        where TFieldHistory : IFieldHistory
    {
        private static readonly IFormatProvider _decimalFormatProvider = CultureInfo.InvariantCulture;
        /// <summary>
        /// The French culture uses a comma as its decimal separator, so "1,5" parses to 1.5 with
        /// it.
        /// </summary>
        private static readonly IFormatProvider _commaSeparatorFormatProvider = new CultureInfo("fr");

        private readonly TContentType _handlingContentType;
        private readonly Func<TFieldTemplate, TFieldTemplateMetaData> _templateMetaDataSelector;

        public GenericDecimalTypedFieldTemplateHelper(
            TContentType handlingContentType,
            Func<TFieldTemplate, TFieldTemplateMetaData> templateMetaDataSelector
        )
        {
            templateMetaDataSelector.AssertNotNull(nameof(templateMetaDataSelector));

            _handlingContentType = handlingContentType;
            _templateMetaDataSelector = templateMetaDataSelector;
        }

        public TContentType HandlingFieldContentType => _handlingContentType;

        public bool TryExtractFieldHistoryValue<TValue>(
            TFieldTemplate fieldTemplate,
            TFieldHistory fieldHistory,
            out TValue value
        )
        {
            // A missing history entry reads as default with false, for every TValue.
            if (fieldHistory == null)
            {
                value = default;

                return false;
            }

            if (typeof(TValue) == typeof(decimal) || typeof(TValue) == typeof(decimal?))
            {
                var decimalAsString = fieldHistory.RawValue;

                if (typeof(TValue) == typeof(decimal))
                {
                    var success = TryParse(decimalAsString, out decimal? decimalValue);

                    // On a failed parse decimalValue is 0 rather than null, so the plain decimal
                    // case returns 0 with false.
                    value = (TValue) Convert.ChangeType(decimalValue ?? 0, typeof(TValue));

                    return success;
                }

                if (typeof(TValue) == typeof(decimal?))
                {
                    var success = TryParse(decimalAsString, out decimal? decimalValue);

                    // TryParse leaves 0 in its out value on failure, so the nullable result here
                    // is 0 rather than null even when success is false.
                    value = decimalValue == null ? default : (TValue) (object) decimalValue;

                    return success;
                }
            }

            value = default;

            return false;
        }

        /// <summary>
        /// Writes decimal values in the invariant culture, so they read back whatever the device
        /// culture; null gives null.
        /// </summary>
        public string SerializeFieldHistoryValue<TValue>(TFieldTemplate fieldTemplate, TValue value)
        {
            // A decimal? holding a value boxes to decimal and passes; null gives null through the
            // ?. operator. Example: 1234.5m writes "1234.5".
            if (value is decimal || value == null)
                return ((IFormattable) value)?.ToString(null, _decimalFormatProvider);

            throw new Exception($"Incompatible value type: {typeof(TValue).Name} for content type: {HandlingFieldContentType}");
        }

        private bool TryParse(
            string decimalAsString,
            out decimal? value
        )
        {
            var success = false;

            value = default;

            // Example: "3,75" parses with the French culture to 3.75, while "3.75" has no comma
            // and goes straight to the invariant parse.
            if (decimalAsString != null && decimalAsString.Contains(","))
            {
                success = decimal.TryParse(decimalAsString, NumberStyles.Float, _commaSeparatorFormatProvider, out var decimalValue);
                value = decimalValue;
            }

            // This runs for text without a comma, and as a fallback when the comma parse fails;
            // null text fails both attempts and leaves value at 0.
            if (!success)
            {
                success = decimal.TryParse(decimalAsString, NumberStyles.Float, _decimalFormatProvider, out var decimalValue);
                value = decimalValue;
            }

            return success;
        }
    }
}

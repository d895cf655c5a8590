/*
 * Reads and writes integer field values kept as the raw text of a history entry, for int, long and
 * their nullable forms. Reading parses RawValue with NumberStyles.Integer in the invariant
 * culture, so only optional whitespace, a sign and digits are accepted. Writing formats with the
 * same culture. Any other value type reads as default with false, and throws when written.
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
    internal class GenericIntegerTypedFieldTemplateHelper<TFieldTemplate, TFieldHistory, TContentType> : ITypedFieldTemplateHelper<TFieldTemplate, TFieldHistory, TContentType>
        where TFieldTemplate : IFieldTemplate
        where TFieldHistory : IFieldHistory
    {
        private static readonly IFormatProvider _integerFormatProvider = CultureInfo.InvariantCulture;

        private readonly TContentType _handlingContentType;

        public GenericIntegerTypedFieldTemplateHelper(
            TContentType handlingContentType
        )
        {
            _handlingContentType = handlingContentType;
        }

        public TContentType HandlingFieldContentType => _handlingContentType;

        public bool TryExtractFieldHistoryValue<TValue>(
            TFieldTemplate fieldTemplate,
            TFieldHistory fieldHistory,
            out TValue value
        )
        {
            // A missing history entry reads as default with false, whatever TValue is.
            if (fieldHistory == null)
            {
                value = default;

                return false;
            }

            // Values outside the int range fail here; "3000000000" fails as int but parses as long
            // in the branch below.
            if (typeof(TValue) == typeof(int) || typeof(TValue) == typeof(int?))
            {
                var integerAsString = fieldHistory.RawValue;

                if (typeof(TValue) == typeof(int))
                {
                    var success = TryParseInt(integerAsString, out int? intValue);

                    // A failed parse leaves 0 from int.TryParse, so the caller gets 0 with false.
                    value = (TValue) Convert.ChangeType(intValue ?? 0, typeof(TValue));

                    return success;
                }

                if (typeof(TValue) == typeof(int?))
                {
                    var success = TryParseInt(integerAsString, out int? intValue);

                    // On failure intValue is 0, not null, so the nullable result is 0 with false.
                    value = intValue == null ? default : (TValue) (object) intValue;

                    return success;
                }
            }

            if (typeof(TValue) == typeof(long) || typeof(TValue) == typeof(long?))
            {
                var integerAsString = fieldHistory.RawValue;

                if (typeof(TValue) == typeof(long))
                {
                    var success = TryParseLong(integerAsString, out long? longValue);

                    value = (TValue) Convert.ChangeType(longValue ?? 0, typeof(TValue));

                    return success;
                }

                if (typeof(TValue) == typeof(long?))
                {
                    var success = TryParseLong(integerAsString, out long? fromValue);

                    // As in the int case, a failed parse gives 0 rather than null.
                    value = (TValue) (object) fromValue;

                    return success;
                }
            }

            value = default;

            return false;
        }

        /// <summary>
        /// Writes int and long values, nullable or not, in the invariant culture; null gives null.
        /// </summary>
        public string SerializeFieldHistoryValue<TValue>(TFieldTemplate fieldTemplate, TValue value)
        {
            // Boxed int? and long? values match int and long; null gives null. Example: -42L
            // writes "-42".
            if (value is int || value is long || value == null)
                return ((IFormattable) value)?.ToString(null, _integerFormatProvider);

            throw new Exception($"Incompatible value type: {typeof(TValue).Name} for content type: {HandlingFieldContentType}");
        }

        private bool TryParseInt(
            string integerAsString,
            out int? value
        )
        {
            // "+7" and " 7 " parse to 7; "7.0" and "1,000" fail, because Integer allows no decimal
            // point and no group separator.
            var parsed = int.TryParse(integerAsString, NumberStyles.Integer, _integerFormatProvider, out var intValue);

            value = intValue;

            return parsed;
        }

        private bool TryParseLong(
            string longAsString,
            out long? value
        )
        {
            var parsed = long.TryParse(longAsString, NumberStyles.Integer, _integerFormatProvider, out var longValue);

            value = longValue;

            return parsed;
        }
    }
}

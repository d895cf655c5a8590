/*
 * Layers PassFailNa handling over the text helper. Both overrides check for that enum type first
 * and otherwise defer to the base class. The injected converter does the string mapping in both
 * directions.
 */
using Business.Contract.Helper.Field;
using Business.Contract.Model;
using Business.Contract.Model.Common;
using Business.Contract.Model.Common.Field.History;
using Business.Contract.Model.Common.Field.Template;
using Business.Contract.Service.ContentEncryption;
using Common.Contract.Converter;
using Common.Extension;
using System;

namespace Business.Implementation.Helper.Field
{
    /// <summary>
    /// Reads and writes a PassFailNa value as the raw text of a history entry. All other value types go to
    /// the text helper.
    /// </summary>
    internal class GenericPassFailNaTypedFieldTemplateHelper<TFieldTemplate, TFieldHistory, TContentType> : GenericTextTypedFieldTemplateHelper<TFieldTemplate, TFieldHistory, TContentType>
        where TFieldTemplate : IFieldTemplate
        where TFieldHistory : IFieldHistory
    {
        private readonly IEnumConverter<PassFailNa> _passFailNaEnumConverter;

        public GenericPassFailNaTypedFieldTemplateHelper(
            TContentType contentType,
            IEnumConverter<PassFailNa> passFailNaEnumConverter
        )
            : base(contentType)
        {
            _passFailNaEnumConverter = passFailNaEnumConverter;
        }

        public override bool TryExtractFieldHistoryValue<TValue>(
            TFieldTemplate fieldTemplate,
            TFieldHistory fieldHistory,
            out TValue value
        )
        {
            // This type always reports success: a null history entry or a null RawValue reaches
            // the converter as an empty string, and whatever the converter returns is used.
            if (typeof(TValue) == typeof(PassFailNa))
            {
                var passFailNaValue = _passFailNaEnumConverter.FromString(fieldHistory?.RawValue ?? string.Empty);

                // The converter already returns a PassFailNa; ChangeType only fits it to the
                // generic TValue.
                value = (TValue) Convert.ChangeType(passFailNaValue, typeof(PassFailNa));

                return true;
            }

            return base.TryExtractFieldHistoryValue(fieldTemplate, fieldHistory, out value);
        }

        /// <summary>
        /// A PassFailNa value is stored as the converter's string for it.
        /// </summary>
        protected override bool TryGetString<TValue>(TValue value, out string valueAsString)
        {
            // Boxed PassFailNa values are caught here; any other value takes the base path.
            if (value is PassFailNa passFailNa)
            {
                valueAsString = _passFailNaEnumConverter.ToString(passFailNa);
                return true;
            }

            return base.TryGetString(value, out valueAsString);
        }
    }
}

/*
 * Supplies KeyValuePairEnumConverter with a fixed table of three lowercase link format codes,
 * combined, separate and blank, each paired with its LinkFormat member; the base class does the
 * lookups.
 */
using Business.Contract.Model.Common.Field.Template.MetaData;
using Common.Converter.EnumConverter;
using System.Collections.Generic;

namespace Business.Model.EnumConverter.Common.Field.Template
{
    /// <summary>
    /// Maps the lowercase link format codes. Keys must match exactly.
    /// </summary>
    class LinkFormatEnumConverter : KeyValuePairEnumConverter<LinkFormat>
    {
        /// <summary>
        /// Each converter instance builds its own new Dictionary.
        /// </summary>
        public LinkFormatEnumConverter() : base(
            new Dictionary<string, LinkFormat>
            {
                {"combined", LinkFormat.Combined},
                {"separate", LinkFormat.Separate},
                {"blank", LinkFormat.Blank}
            }
            )
        { }
    }
}

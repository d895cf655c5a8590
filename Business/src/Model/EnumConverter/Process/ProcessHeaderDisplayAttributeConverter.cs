/*
 * Gives KeyValuePairEnumConverter a table of five process header attribute codes mapped to
 * ProcessHeaderDisplayAttribute, and the base class does the conversion with it.
 */
using Business.Contract.Model.Process;
using Common.Converter.EnumConverter;
using System.Collections.Generic;

namespace Business.Model.EnumConverter.Process
{
    /// <summary>
    /// Maps the server's process header attribute codes. Keys must match exactly as written,
    /// including their case.
    /// </summary>
    class ProcessHeaderDisplayAttributeConverter : KeyValuePairEnumConverter<ProcessHeaderDisplayAttribute>
    {
        /// <summary>
        /// ClientId, ProfileTitle and TemplateTitle use the same codes as the issue header table,
        /// while externalReference and pageImage are not in that table; a duplicate key here would
        /// throw when the initializer runs.
        /// </summary>
        public ProcessHeaderDisplayAttributeConverter() : base(
            new Dictionary<string, ProcessHeaderDisplayAttribute>()
            {
                {"clientId", ProcessHeaderDisplayAttribute.ClientId },
                {"externalReference", ProcessHeaderDisplayAttribute.ExternalReference },
                {"pageImage", ProcessHeaderDisplayAttribute.PageImage },
                {"profileTitle", ProcessHeaderDisplayAttribute.ProfileTitle },
                {"templateTitle", ProcessHeaderDisplayAttribute.TemplateTitle }
            }
            )
        { }
    }
}

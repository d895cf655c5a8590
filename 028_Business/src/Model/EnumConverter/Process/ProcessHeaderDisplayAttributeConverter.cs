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
        /// "pageImage" and "profileTitle" map to PROCESS_IMAGE and PROCESS_TITLE, so the key names
        /// differ from the member names.
        /// </summary>
        public ProcessHeaderDisplayAttributeConverter() : base(
            new Dictionary<string, ProcessHeaderDisplayAttribute>()
            {
                {"clientId", ProcessHeaderDisplayAttribute.CLIENT_ID },
                {"externalReference", ProcessHeaderDisplayAttribute.EXTERNAL_REFERENCE },
                {"pageImage", ProcessHeaderDisplayAttribute.PROCESS_IMAGE },
                {"profileTitle", ProcessHeaderDisplayAttribute.PROCESS_TITLE },
                {"templateTitle", ProcessHeaderDisplayAttribute.TEMPLATE_TITLE }
            }
            )
        { }
    }
}

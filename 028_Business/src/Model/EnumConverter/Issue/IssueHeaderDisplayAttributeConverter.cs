using Business.Contract.Model.Issue;
using Common.Converter.EnumConverter;
using System.Collections.Generic;

namespace Business.Model.EnumConverter.Issue
{
    /// <summary>
    /// Maps issue header attribute codes. Keys are case-sensitive and must match exactly.
    /// </summary>
    class IssueHeaderDisplayAttributeConverter : KeyValuePairEnumConverter<IssueHeaderDisplayAttribute>
    {
        /// <summary>
        /// The server sends "profileTitle", and here it maps to FIELD_FORM_TITLE, not to a profile
        /// member.
        /// </summary>
        public IssueHeaderDisplayAttributeConverter() : base(
            new Dictionary<string, IssueHeaderDisplayAttribute>()
            {
                {"clientId", IssueHeaderDisplayAttribute.CLIENT_ID },
                {"profileTitle", IssueHeaderDisplayAttribute.FIELD_FORM_TITLE },
                {"templateTitle", IssueHeaderDisplayAttribute.TEMPLATE_TITLE }
            }
            )
        { }
    }
}

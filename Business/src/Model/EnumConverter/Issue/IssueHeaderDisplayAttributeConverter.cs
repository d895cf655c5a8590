/*
 * Hands three issue header attribute codes and their IssueHeaderDisplayAttribute members to
 * KeyValuePairEnumConverter, which does the lookup.
 */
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
        /// The Dictionary initializer calls Add for each entry, which throws at construction if a
        /// key appears twice, so each code must be listed once.
        /// </summary>
        public IssueHeaderDisplayAttributeConverter() : base(
            new Dictionary<string, IssueHeaderDisplayAttribute>()
            {
                {"clientId", IssueHeaderDisplayAttribute.ClientId },
                {"profileTitle", IssueHeaderDisplayAttribute.ProfileTitle },
                {"templateTitle", IssueHeaderDisplayAttribute.TemplateTitle }
            }
            )
        { }
    }
}

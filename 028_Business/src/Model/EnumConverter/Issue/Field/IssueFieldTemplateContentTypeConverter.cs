using Business.Contract.Model.Issue.Field;
using Common.EnumConverter;

namespace Business.Model.EnumConverter.Issue.Field
{
    /// <summary>
    /// Converts issue field content type codes. Matching is exact and case-sensitive, and an
    /// unmatched code gives Unknown.
    /// </summary>
    class IssueFieldTemplateContentTypeConverter : AbstractEnumConverter<IssueFieldTemplateContentType>
    {
        public override IssueFieldTemplateContentType FromString(string value)
        {
            // A null value throws rather than falling to the default case.
            switch (value)
            {
                case "Checkbox": return IssueFieldTemplateContentType.CHECKBOX;
                // "CreatedByTeam" and "CreatedByUser" map to the assignment members TEAM_ASSIGN
                // and USER_ASSIGN, not to separate created-by members.
                case "CreatedByTeam": return IssueFieldTemplateContentType.TEAM_ASSIGN;
                case "CreatedByUser": return IssueFieldTemplateContentType.USER_ASSIGN;
                case "CreatedDate": return IssueFieldTemplateContentType.CREATED_DATE;
                case "Date": return IssueFieldTemplateContentType.DATE;
                case "DateTime": return IssueFieldTemplateContentType.DATE_TIME;
                case "Decimal": return IssueFieldTemplateContentType.DECIMAL;
                case "Image": return IssueFieldTemplateContentType.IMAGE;
                case "Integer": return IssueFieldTemplateContentType.INTEGER;
                case "Link": return IssueFieldTemplateContentType.LINK;
                case "List": return IssueFieldTemplateContentType.LIST;
                case "PassFailNa": return IssueFieldTemplateContentType.PASS_FAIL_NA;
                case "ReadOnlyDate": return IssueFieldTemplateContentType.READ_ONLY_DATE;
                case "ReadOnlyDateTime": return IssueFieldTemplateContentType.READ_ONLY_DATE_TIME;
                case "ReadOnlyDecimal": return IssueFieldTemplateContentType.READ_ONLY_DECIMAL;
                case "ReadOnlyImage": return IssueFieldTemplateContentType.READ_ONLY_IMAGE;
                // The member name is spelled READ_ONLY_INTEGRER. It has to be kept exactly as it
                // is declared.
                case "ReadOnlyInteger": return IssueFieldTemplateContentType.READ_ONLY_INTEGRER;
                case "ReadOnlyText": return IssueFieldTemplateContentType.READ_ONLY_TEXT;
                case "ReadOnlyTime": return IssueFieldTemplateContentType.READ_ONLY_TIME;
                case "Signature": return IssueFieldTemplateContentType.SIGNATURE;
                case "TeamList": return IssueFieldTemplateContentType.TEAM_LIST;
                case "Text": return IssueFieldTemplateContentType.TEXT;
                case "Time": return IssueFieldTemplateContentType.TIME;
                case "UserList": return IssueFieldTemplateContentType.USER_LIST;
                // The issue list leaves out Drawing, ExternalReference, Location and
                // ProcessClientId, which the form converter does accept. Those codes give Unknown
                // here.
                default: return IssueFieldTemplateContentType.Unknown;
            }
        }
    }
}

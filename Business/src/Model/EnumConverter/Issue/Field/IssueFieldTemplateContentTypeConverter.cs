/*
 * Turns a stored content-type code into an IssueFieldTemplateContentType value, using a single
 * FromString override on AbstractEnumConverter. The codes are string literals that spell the enum
 * member names, so renaming a member leaves the accepted code unchanged.
 */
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
        /// <summary>
        /// The result comes from one switch on the raw string with no trimming or normalising, so "
        /// Text" or "Text " falls to Unknown just as "text" does.
        /// </summary>
        public override IssueFieldTemplateContentType FromString(string value)
        {
            // A null value throws rather than falling to the default case.
            switch (value)
            {
                // The order of the cases has no effect because every label is a distinct constant,
                // but a duplicated label would not compile.
                case "Checkbox": return IssueFieldTemplateContentType.Checkbox;
                case "CreatedByTeam": return IssueFieldTemplateContentType.CreatedByTeam;
                case "CreatedByUser": return IssueFieldTemplateContentType.CreatedByUser;
                case "CreatedDate": return IssueFieldTemplateContentType.CreatedDate;
                case "Date": return IssueFieldTemplateContentType.Date;
                case "DateTime": return IssueFieldTemplateContentType.DateTime;
                case "Decimal": return IssueFieldTemplateContentType.Decimal;
                case "Image": return IssueFieldTemplateContentType.Image;
                // "Integer" and "Link" select the types handled by the integer and link metadata
                // converters in the issue converter list.
                case "Integer": return IssueFieldTemplateContentType.Integer;
                case "Link": return IssueFieldTemplateContentType.Link;
                case "List": return IssueFieldTemplateContentType.List;
                case "PassFailNa": return IssueFieldTemplateContentType.PassFailNa;
                // Read-only codes map to their own members; "ReadOnlyDate" never gives Date.
                case "ReadOnlyDate": return IssueFieldTemplateContentType.ReadOnlyDate;
                case "ReadOnlyDateTime": return IssueFieldTemplateContentType.ReadOnlyDateTime;
                case "ReadOnlyDecimal": return IssueFieldTemplateContentType.ReadOnlyDecimal;
                case "ReadOnlyImage": return IssueFieldTemplateContentType.ReadOnlyImage;
                case "ReadOnlyInteger": return IssueFieldTemplateContentType.ReadOnlyInteger;
                case "ReadOnlyText": return IssueFieldTemplateContentType.ReadOnlyText;
                case "ReadOnlyTime": return IssueFieldTemplateContentType.ReadOnlyTime;
                case "Signature": return IssueFieldTemplateContentType.Signature;
                case "TeamList": return IssueFieldTemplateContentType.TeamList;
                case "Text": return IssueFieldTemplateContentType.Text;
                case "Time": return IssueFieldTemplateContentType.Time;
                case "UserList": return IssueFieldTemplateContentType.UserList;
                // The issue list leaves out Drawing, ExternalReference, Location and
                // ProcessClientId, which the form converter does accept. Those codes give Unknown
                // here.
                default: return IssueFieldTemplateContentType.Unknown;
            }
        }
    }
}

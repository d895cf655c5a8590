/*
 * Maps each issue field template content type onto the smaller set of field types that unified
 * search filters on. Multi-line, prefill and prompt variants collapse into their base type, and
 * any unmatched value becomes Unknown.
 */
using Business.Contract.Model.Issue.Field;
using Common.Contract.Converter;
using Presentation.ViewModel.UnifiedSearch.Filter.FieldData;

namespace Presentation.Implementation.Presentation.ViewModel.UnifiedSearch.Filter.FieldData.Issue
{
    public class IssueFieldTemplateContentTypeConverter : IConverter<IssueFieldTemplateContentType, FieldType>
    {
        /// <summary>
        /// Stateless and never throws: an enum value with no case here, including one added to the
        /// enum later, falls to the default branch and yields FieldType.Unknown.
        /// </summary>
        public FieldType Convert(IssueFieldTemplateContentType from)
        {
            switch (from)
            {
                case IssueFieldTemplateContentType.Text:
                case IssueFieldTemplateContentType.TextMultiLine:
                    return FieldType.Text;
                case IssueFieldTemplateContentType.Integer:
                // ObjectId is grouped with Integer, so object id fields get the same filter
                // behaviour as plain whole numbers.
                case IssueFieldTemplateContentType.ObjectId:
                    return FieldType.Integer;
                case IssueFieldTemplateContentType.Decimal:
                case IssueFieldTemplateContentType.DebugDecimal:
                    return FieldType.Decimal;
                // The three date variants are not told apart for filtering; each gives
                // FieldType.Date, and the time and date-time pairs below work the same way.
                case IssueFieldTemplateContentType.Date:
                case IssueFieldTemplateContentType.DatePrefill:
                case IssueFieldTemplateContentType.PromptDate:
                    return FieldType.Date;
                case IssueFieldTemplateContentType.Time:
                case IssueFieldTemplateContentType.PromptTime:
                    return FieldType.Time;
                case IssueFieldTemplateContentType.DateTime:
                case IssueFieldTemplateContentType.PromptDateTime:
                    return FieldType.DateTime;

                case IssueFieldTemplateContentType.Link:
                    return FieldType.Link;
                case IssueFieldTemplateContentType.List:
                    return FieldType.List;
                case IssueFieldTemplateContentType.UserList:
                    return FieldType.UserList;
                case IssueFieldTemplateContentType.TeamList:
                    return FieldType.TeamList;
                case IssueFieldTemplateContentType.Checkbox:
                    return FieldType.Checkbox;
                case IssueFieldTemplateContentType.PassFailNa:
                    return FieldType.PassFailNa;
                // Video is filtered as an image.
                case IssueFieldTemplateContentType.Image:
                case IssueFieldTemplateContentType.Video:
                    return FieldType.Image;
                case IssueFieldTemplateContentType.Signature:
                    return FieldType.Signature;
                // Assignee and AssigneeTeam reuse UserList and TeamList, so a filter on them is
                // built exactly like one on a plain user or team list field.
                case IssueFieldTemplateContentType.Assignee:
                    return FieldType.UserList;
                case IssueFieldTemplateContentType.AssigneeTeam:
                    return FieldType.TeamList;
                // Unknown is listed next to default so an explicit Unknown and an unmatched value
                // give the same result.
                case IssueFieldTemplateContentType.Unknown:
                default:
                    return FieldType.Unknown;
            }
        }
    }
}

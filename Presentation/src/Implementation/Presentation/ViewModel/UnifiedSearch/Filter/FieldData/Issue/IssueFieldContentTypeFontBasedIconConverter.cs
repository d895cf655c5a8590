/*
 * A single switch turns each issue field content type into a font icon, and the form of the code
 * picks the helper: plain names go to MaterialIconsHelper and mdi- prefixed names go to
 * MaterialDesignIconsHelper. Every call passes true as the second argument. The converter has no
 * fields, so calls share no state and need no order.
 */
using Business.Contract.Model.Issue.Field;
using Common.Contract.Converter;
using Presentation.Contract.Icon;
using Presentation.Icon;

namespace Presentation.Implementation.Presentation.ViewModel.UnifiedSearch.Filter.FieldData.Issue
{
    /// <summary>
    /// Maps an issue field content type to a font icon. Several icons come from the material design
    /// set and use the "mdi-" prefix.
    /// </summary>
    public class IssueFieldContentTypeFontBasedIconConverter : IConverter<IssueFieldTemplateContentType, IFontBasedIcon>
    {
        /// <summary>
        /// Every branch returns, so nothing falls through; an enum value outside the named members,
        /// such as one cast from an integer, reaches the default branch.
        /// </summary>
        public IFontBasedIcon Convert(IssueFieldTemplateContentType contentType)
        {
            switch (contentType)
            {
                case IssueFieldTemplateContentType.Text:
                    // Text uses a plain material name, while TextMultiLine further down uses an
                    // mdi- code, so the two text types come from different helpers.
                    return MaterialIconsHelper.FromCode("text_fields", true);
                case IssueFieldTemplateContentType.Integer:
                    return MaterialDesignIconsHelper.FromCode("mdi-numeric", true);
                case IssueFieldTemplateContentType.Decimal:
                    return MaterialDesignIconsHelper.FromCode("mdi-decimal", true);
                case IssueFieldTemplateContentType.Date:
                    return MaterialIconsHelper.FromCode("date_range", true);
                case IssueFieldTemplateContentType.Time:
                    return MaterialIconsHelper.FromCode("access_time", true);
                // DateTime reuses neither the Date nor the Time icon above; it has its own mdi-
                // calendar clock code.
                case IssueFieldTemplateContentType.DateTime:
                    return MaterialDesignIconsHelper.FromCode("mdi-calendar-clock", true);
                case IssueFieldTemplateContentType.Link:
                    return MaterialIconsHelper.FromCode("link", true);
                case IssueFieldTemplateContentType.List:
                    return MaterialIconsHelper.FromCode("list", true);
                // UserList and Assignee share the person icon, and TeamList and AssigneeTeam share
                // the group icon.
                case IssueFieldTemplateContentType.UserList:
                    return MaterialIconsHelper.FromCode("person", true);
                case IssueFieldTemplateContentType.TeamList:
                    return MaterialIconsHelper.FromCode("group", true);
                case IssueFieldTemplateContentType.Checkbox:
                    return MaterialIconsHelper.FromCode("check_box", true);
                case IssueFieldTemplateContentType.PassFailNa:
                    return MaterialDesignIconsHelper.FromCode("mdi-clipboard-check-outline", true);
                case IssueFieldTemplateContentType.Image:
                    return MaterialIconsHelper.FromCode("image", true);
                case IssueFieldTemplateContentType.Signature:
                    return MaterialIconsHelper.FromCode("border_color", true);
                case IssueFieldTemplateContentType.TextMultiLine:
                    return MaterialDesignIconsHelper.FromCode("mdi-note-text", true);
                // Video takes an mdi- image area icon, which differs from the plain image icon
                // that Image uses above.
                case IssueFieldTemplateContentType.Video:
                    return MaterialDesignIconsHelper.FromCode("mdi-image-area", true);
                case IssueFieldTemplateContentType.Assignee:
                    return MaterialIconsHelper.FromCode("person", true);
                case IssueFieldTemplateContentType.AssigneeTeam:
                    return MaterialIconsHelper.FromCode("group", true);
                // DatePrefill gets a calendar edit icon of its own rather than the date range icon
                // used for Date.
                case IssueFieldTemplateContentType.DatePrefill:
                    return MaterialDesignIconsHelper.FromCode("mdi-calendar-edit", true);
                // Unlisted types, including the Prompt, ObjectId and DebugDecimal types that have
                // search field types, fall back to the alert icon.
                case IssueFieldTemplateContentType.Unknown:
                // Unknown is listed explicitly but shares the default branch, so a new enum member
                // added without its own case here gets the alert icon rather than an error.
                default:
                    return MaterialDesignIconsHelper.FromCode("mdi-alert-circle", true);
            }
        }
    }
}

/*
 * Numbers the kinds of synced resource; explicit and implicit values are mixed, so declaration
 * order differs from numeric order.
 */
namespace CoreWebApi.Sync
{
    public enum ResourceType
    {
        DrawingImage,
        PresetImage,
        /// <summary>
        /// PresetSpreadsheet is fixed at 7 and FormFieldHistoryImage resets to 2, so the members
        /// after it take 3, 4, 5 and 6, while DrawingImage is 0 and PresetImage 1; inserting a
        /// member changes the numbers of the implicit ones after it.
        /// </summary>
        PresetSpreadsheet = 7,
        FormFieldHistoryImage = 2,
        IssueFieldHistoryImage,
        Document,
        LinkedDocument,
        FormPageTemplateImage,
    }
}

/*
 * Defines string constants, one per resource kind: preset images and spreadsheets, drawings,
 * template page and cover images, form and issue field history images, and documents. Callers must
 * match these exact strings.
 */
namespace Core.Sync.Constant
{
    public static class ResourceConstant
    {
        public const string PRESET_IMAGES = "PresetImage";
        public const string PRESET_SPREADSHEETS = "PresetSpreadsheet";
        public const string DRAWINGS = "DrawingImage";
        public const string FORM_TEMPLATE_PAGES = "FormPageTemplateImage";
        public const string COVER_PAGE_TEMPLATES = "CoverPageTemplateImage";
        public const string FORM_FIELDS = "FormFieldHistoryImage";
        public const string ISSUE_FIELDS = "IssueFieldHistoryImage";
        public const string DOCUMENTS = "Document";
        public const string LINKED_DOCUMENTS = "LinkedDocument";
    }
}

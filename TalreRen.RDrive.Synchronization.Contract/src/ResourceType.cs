namespace TalreRen.RDrive.Synchronization.Contract
{
    /// <summary>
    /// Categories used to filter which resources get downloaded.
    /// </summary>
    public enum ResourceType
    {
        Unknown,

        DrawingImage,

        FormFieldValueImage,

        IssueFieldValueImage,

        FormPageTemplateImage,

        PresetImage,

        PresetSpreadsheet,

        Document,

        LinkedDocument,

        /// <summary>
        /// The name Business gives the linked documents' files it uploads.
        /// </summary>
        DocumentThumbnailImage = LinkedDocument,

        DocumentResource,

        /// <summary>
        /// The name Business gives the field value images it uploads.
        /// </summary>
        FormFieldHistory = FormFieldValueImage,

        IssueFieldHistory = IssueFieldValueImage
    }
}

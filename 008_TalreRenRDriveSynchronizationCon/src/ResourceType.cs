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

        FormFieldHistory,

        IssueFieldHistory,

        DocumentThumbnailImage,

        DocumentResource
    }
}

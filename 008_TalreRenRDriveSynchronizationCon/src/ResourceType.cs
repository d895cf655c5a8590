namespace TalreRen.RDrive.Synchronization.Contract
{
    /// <summary>
    /// Categories used to filter which resources get downloaded.
    /// </summary>
    public enum ResourceType
    {
        Unknown,

        DrawingImage,

        FormFieldHistoryImage,

        IssueFieldHistoryImage,

        FormPageTemplateImage,

        PresetImage,

        PresetSpreadsheet,

        Document,

        LinkedDocument
    }
}

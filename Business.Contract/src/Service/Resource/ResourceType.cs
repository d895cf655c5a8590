namespace Business.Contract.Service.Resource
{
    /// <summary>
    /// Unknown comes first so it is the default value; keep new types appended after it.
    /// </summary>
    public enum ResourceType
    {
        /// <summary>
        /// This is an Unknown type that represents a yet Unknown resource type
        /// that could be added in the future updates.
        /// In addition, this is to ensure safe deserialization when backward compatibility is required.
        /// </summary>
        Unknown,
        IssueFieldHistoryImage,
        DrawingImage,
        Document,
        LinkedDocument,
        FormPageTemplateImage,
        FormFieldHistoryImage,
        PresetImage,
        PresetSpreadsheet,
        UserAvatar
    }
}

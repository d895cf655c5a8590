/*
 * Describes one field of an issue display template as a MessagePack map keyed by property name. It
 * matches the icon variant without Sort and has no timestamps or sync interface.
 */
using MessagePack;
using CoreWebApi.Models.Interface;

namespace CoreWebApi.Sync
{
    [MessagePackObject(keyAsPropertyName: true)]
    public class SyncIssueDisplayFieldTemplateDTO
    {
        public string Id { get; set; } = string.Empty;
        public string IssueDisplayTemplateId { get; set; } = string.Empty;
        public string FieldType { get; set; } = string.Empty;

        /// <summary>
        /// Defaults to "{}", the text of an empty JSON object, instead of an empty string.
        /// </summary>
        [TypeHint(typeof(IIssueDisplayFieldTemplateAttribute))]
        public string Attributes { get; set; } = "{}";
    }
}

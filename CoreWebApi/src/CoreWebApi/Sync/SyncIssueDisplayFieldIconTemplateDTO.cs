/*
 * Describes one icon field of an issue display template, with a Sort order and an Attributes
 * string, as a MessagePack map keyed by property name. It implements no sync interface and has no
 * timestamps.
 */
using MessagePack;
using CoreWebApi.Models.Interface;

namespace CoreWebApi.Sync
{
    [MessagePackObject(keyAsPropertyName: true)]
    public class SyncIssueDisplayFieldIconTemplateDTO
    {
        public string Id { get; set; } = string.Empty;
        public string IssueDisplayTemplateId { get; set; } = string.Empty;
        public string FieldType { get; set; } = string.Empty;
        public int Sort { get; set; }

        [TypeHint(typeof(IIssueDisplayFieldIconTemplateAttribute))]
        public string Attributes { get; set; } = "{}";
    }
}

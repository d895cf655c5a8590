/*
 * Metadata mixin for link field templates, with flags for items and documents and a LinkFormat
 * value; Unknown is that enum's zero default.
 */
namespace Business.Contract.Model.Common.Field.Template.MetaData
{
    public interface ILinkFormatProviderFieldTemplateMetaData
    {
        bool HasItems { get; }
        bool HasDocuments { get; }
        LinkFormat LinkFormat { get; }
    }

    public enum LinkFormat
    {
        Unknown,

        Combined,

        Separate,

        Blank,

        DirectedToView
    }
}

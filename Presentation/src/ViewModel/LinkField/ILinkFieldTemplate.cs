using Business.Contract.Model;
using Business.Contract.Model.Common.Field.Template.MetaData;

namespace Presentation.ViewModel.LinkField
{
    /// <summary>
    /// Represent rules and behavior related to link.
    /// </summary>
    public interface ILinkFieldTemplate
    {
        /// <summary>
        ///     The default title to show in the field display.
        /// </summary>      
        string Title { get; }
       
        /// <summary>
        /// Format provider metadata that controls how the link is shown.
        /// </summary>
        ILinkFormatProviderFieldTemplateMetaData Meta { get; }
    }

    /// <summary>
    /// Covariant in the template type, like the history interface.
    /// </summary>
    public interface ILinkFieldTemplate<out TTemplate> : ILinkFieldTemplate
        where TTemplate : IEntity
    {
        TTemplate Template { get; }
    }
}

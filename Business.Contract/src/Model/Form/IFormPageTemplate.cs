/*
 * Form page template: a page number, Height and Width and PaperHeight and PaperWidth as separate
 * Int32 pairs, an image resource and timestamps.
 */
using System;

namespace Business.Contract.Model.Form
{
    public interface IFormPageTemplate : IEntity
    {
        Int32 Height { get; }
        Int32 Width { get; }
        Int32 Page { get; }
        Int32 PaperHeight { get; }
        Int32 PaperWidth { get; }
        global::Business.Contract.Model.Resource.IResource FormPageTemplateImageResource { get; }
        DateTimeOffset CreatedDate { get; }
        DateTimeOffset ReceivedDate { get; }
    }
}

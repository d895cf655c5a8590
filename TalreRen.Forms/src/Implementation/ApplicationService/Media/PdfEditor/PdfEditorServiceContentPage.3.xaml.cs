/*
 * Declares that this part of the page class implements IPdfEditorService and uses
 * PdfEditorServiceViewModel as its base's view model.
 */
using ApplicationService.Contract.Media;
using TalreRen.Forms.View.Base;

namespace TalreRen.Forms.Implementation.ApplicationService.Media.PdfEditor
{
    public partial class PdfEditorServiceContentPage : BaseContentPage<PdfEditorServiceViewModel>
        , IPdfEditorService
    {
        /// <summary>
        /// The body is empty, so construction does only what the implicit base constructor call
        /// does.
        /// </summary>
        public PdfEditorServiceContentPage()
        {
        }
    }
}

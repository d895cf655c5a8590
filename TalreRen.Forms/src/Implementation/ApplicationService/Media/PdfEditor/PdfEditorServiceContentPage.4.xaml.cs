using TalreRen.Forms.View.Base;

namespace TalreRen.Forms.Implementation.ApplicationService.Media.PdfEditor
{
  public partial class PdfEditorServiceContentPage : BaseContentPage<PdfEditorServiceViewModel>, global::ApplicationService.Contract.Media.IPdfEditorService
  {
  }
}

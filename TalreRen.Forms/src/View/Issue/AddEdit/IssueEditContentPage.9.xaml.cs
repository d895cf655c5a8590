/*
 * Declares one part of the partial class IssueEditContentPage, a page whose base type
 * BaseContentPage is typed to IssueEditViewModel; this part adds only an empty parameterless
 * constructor.
 */
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Forms.BehaviourService;
using Presentation.Service.AttachmentFile;
using Presentation.Service.AttachmentFile.Command;
using Presentation.Service.AttachmentFile.Config;
using Presentation.Service.Issue;
using Presentation.Service.Issue.Config;
using Presentation.Service.Issue.LocationRecording;
using TalreRen.Forms.Manager.Csv;
using TalreRen.Forms.Manager.Pdf;
using TalreRen.Forms.Service.Location;
using TalreRen.Forms.View.Base;
using TalreRen.Forms.View.Issue.AddEdit.Attachment.Item;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalreRen.Forms.View.Issue.AddEdit
{
  public partial class IssueEditContentPage : BaseContentPage<Presentation.ViewModel.Issue.IssueEditViewModel>
  {

    /// <summary>
    /// The body is empty, so building this page does only what the BaseContentPage constructor
    /// does, which runs implicitly before this one.
    /// </summary>
    public IssueEditContentPage()
    {
    }
  }
}

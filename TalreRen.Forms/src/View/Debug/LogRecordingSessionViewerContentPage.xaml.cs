using Presentation.ViewModel.Debug;
using TalreRen.Forms.View.Base;
using TalreRen.Toolkit.XF.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalreRen.Forms.View.Debug;

/// <summary>
/// This page allows the user to view recorded logs
/// </summary>
public partial class LogRecordingSessionViewerContentPage :
    BaseContentPage<LogRecordingSessionViewerViewModel>
{
    public LogRecordingSessionViewerContentPage()
    {
        // Loads the XAML layout; the toolbar, search bar, filter buttons and log list exist only
        // after this call.
        InitializeComponent();
    }
}

/*
 * Code-behind for the issue edit page that links its controls to an IssueEditViewModel. It
 * attaches the PDF viewer's load, error and search events to handlers that forward to the view
 * model, and re-attaches them when the SfPdfViewer property changes. It hides the left split panel
 * whenever the page is taller than it is wide. It passes tab selections to the issue table view
 * model. It runs the report export behind an activity indicator and then shows a popover whose
 * share and view buttons read a string tuple from their binding context.
 */
namespace TalreRen.Forms.View.Issue.AddEdit;

using System;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using Presentation.ViewModel.Issue;
using Presentation.ViewModel.Issue.AddEdit.Field;
using ReactiveUI;
using Rg.Plugins.Popup.Services;
using TalreRen.Forms.View.Base;
using TalreRen.Toolkit.XF.Controls.Field;
using Splat;
using Syncfusion.XForms.PDFViewer;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

// ReSharper disable once RedundantExtendsListEntry

public partial class IssueEditContentPage : BaseContentPage<IssueEditViewModel>
{
    #region Constructors

    public IssueEditContentPage()
    {
        // InitializeComponent assigns the named elements such as SfPdfViewer and SplitLeftPanel,
        // so it has to run before any of them are used below.
        this.InitializeComponent();

        // Each lambda discards the sender and arguments and calls the matching parameterless
        // handler.
        this.SfPdfViewer.DocumentLoaded += (_, _) => PdfViewer_OnDocumentLoaded();
        this.SfPdfViewer.UnhandledException += (_, _) => PdfViewer_OnUnhandledException();
        this.SfPdfViewer.TextSearchCompleted += (_, _) => PdfViewer_OnTextSearchCompleted();

        // Before layout, Xamarin.Forms reports Width and Height as -1, so this test is false here
        // and the panel keeps its XAML visibility until PreviewSizeChangedHandler evaluates the
        // real size.
        if (this.Width < this.Height)
        {
            this.SplitLeftPanel.IsVisible = false;
        }
    }

    #endregion

    #region Data templates

    /// <summary>
    /// Each item the template creates is a single-line editor bound to Time. Its label and
    /// mandatory flag are bound to the base field view model, and the editor is wrapped in a
    /// container styled from resources.
    /// </summary>
    DataTemplate CreateReadOnlyTimeFieldDataTemplate()
    {
        return new DataTemplate(() =>
        {
            var editor = new SingleLineTextBasedFieldEditorContentView();
            editor.SetBinding(BaseTextBasedFieldEditorContentView.ReadOnlyTextProperty, nameof(IssueEditReadOnlyTimeFieldViewModel.Time));
            // The editor is set both read-only and disabled, so the time can be shown but not
            // edited or focused.
            editor.SetValue(BaseTextBasedFieldEditorContentView.IsReadOnlyProperty, true);
            editor.SetValue(VisualElement.IsEnabledProperty, false);
            editor.SetBinding(BaseTextBasedFieldEditorContentView.FieldLabelProperty, nameof(BaseIssueEditFieldViewModel.FieldLabel));
            editor.SetBinding(BaseTextBasedFieldEditorContentView.IsMandatoryProperty, nameof(BaseIssueEditFieldViewModel.IsMandatory));

            // The style is looked up each time an item is created; a missing key gives null, which
            // leaves the container's default style.
            var container = new BaseContentView<IssueEditReadOnlyTimeFieldViewModel>
            {
                Style = this.FindResourceStyle("IssueFieldContainerViewStyle"),
            };
            container.SetValue(ContentView.ContentProperty, editor);

            return container;
        });
    }

    Style FindResourceStyle(string key)
    {
        // Page resources win over application resources. A key found here whose value is not a
        // Style returns null without falling through to the application's resources.
        if (this.Resources != null && this.Resources.TryGetValue(key, out var value))
        {
            return value as Style;
        }

        if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
        {
            return value as Style;
        }

        return null;
    }

    #endregion

    #region Events handler

    /// <summary>
    /// Pairs with OnPropertyChanged: this method acts on the viewer held before the SfPdfViewer
    /// property changes, and that one acts on the viewer held after.
    /// </summary>
    protected override void OnPropertyChanging(string propertyName = null)
    {
        base.OnPropertyChanging(propertyName);

        // ReSharper disable once ExplicitCallerInfoArgument
        switch (propertyName)
        {
            case nameof(this.SfPdfViewer):
                {
                    if (this.SfPdfViewer != null)
                    {
                        this.SfPdfViewer.DocumentLoaded -= (_, _) => PdfViewer_OnDocumentLoaded();
                        this.SfPdfViewer.UnhandledException -= (_, _) => PdfViewer_OnUnhandledException();
                        this.SfPdfViewer.TextSearchCompleted -= (_, _) => PdfViewer_OnTextSearchCompleted();
                    }

                    break;
                }
        }
    }

    protected override void OnPropertyChanged(string propertyName = null)
    {
        base.OnPropertyChanged(propertyName);

        // ReSharper disable once ExplicitCallerInfoArgument
        switch (propertyName)
        {
            case nameof(this.SfPdfViewer):
                {
                    if (this.SfPdfViewer != null)
                    {
                        this.SfPdfViewer.DocumentLoaded += (_, _) => PdfViewer_OnDocumentLoaded();
                        this.SfPdfViewer.UnhandledException += (_, _) => PdfViewer_OnUnhandledException();
                        this.SfPdfViewer.TextSearchCompleted += (_, _) => PdfViewer_OnTextSearchCompleted();
                    }

                    break;
                }
        }
    }

    /// <summary>
    /// Uses the same rule as the constructor. For example, 400 by 800 hides the panel, while 800 by
    /// 400 or 600 by 600 shows it.
    /// </summary>
    protected override void PreviewSizeChangedHandler()
    {
            if (this.Width < this.Height)
            {
                this.SplitLeftPanel.IsVisible = false;
            }
            else
            {
                this.SplitLeftPanel.IsVisible = true;
            }
    }

    /// <summary>
    /// Catching here keeps an exception inside the async void handler. All three tab handlers pass
    /// only their tab's selected index to the same TabChanged method.
    /// </summary>
    async void HeaderTabChangedHandler(object sender, EventArgs e)
    {
        try
        {
            if (this.ViewModel != null)
            {
                await this.ViewModel.IssueTableViewModel.TabChanged(this.HeaderTab.SelectedIndex);
            }
        }
        catch (Exception exception)
        {
            Debug.WriteLine(exception);
        }
    }

    async void FieldTabChangedHandler(object sender, EventArgs e)
    {
        try
        {
            if (this.ViewModel != null)
            {
                await this.ViewModel.IssueTableViewModel.TabChanged(this.FieldTab.SelectedIndex);
            }
        }
        catch (Exception exception)
        {
            Debug.WriteLine(exception);
        }
    }

    async void ImageTabChangedHandler(object sender, EventArgs e)
    {
        try
        {
            if (this.ViewModel != null)
            {
                await this.ViewModel.IssueTableViewModel.TabChanged(this.ImageTab.SelectedIndex);
            }
        }
        catch (Exception exception)
        {
            Debug.WriteLine(exception);
        }
    }

    protected async void ExportIssueReportButtonClickedHandler(object sender, EventArgs e)
    {
        if (this.ViewModel != null)
        {
            // When no application service resolves, the indicator is skipped but the export still
            // runs.
            var applicationService = Common.IoC.Resolver.Resolve<ApplicationService.IApplicationService>();
            applicationService?.ActivateActivityIndicator(this, this.ViewModel.ActivityIndicator, "Generating Report, Please Wait...");

            try
            {
                // Task.Run starts the export off the UI thread. ConfigureAwait(true) resumes on
                // the captured context, so IsVisible is set back on the UI thread. The popover
                // appears only if the export does not throw.
                await Task.Run(async () => await this.ViewModel.ExportAsPdf().ConfigureAwait(true)).ConfigureAwait(true);

                this.PopoverPopupView.IsVisible = true;
            }
            catch (Exception exception)
            {
                Debug.WriteLine(exception);
            }
            finally
            {
                // The finally block clears the indicator on both success and failure.
                applicationService?.DeactivateActivityIndicator(this);
            }
        }
    }

    void PdfViewerPopup_ShareAsync(object sender, EventArgs e)
    {
        if (sender is Button button)
        {
            if (button.BindingContext is Tuple<string, string> tuple)
            {
                // The report timestamp is set to the current time just before the export.
                this.ViewModel.Report.dateTime = DateTime.Now;
                // Item1 becomes a file name prefix with spaces, hyphens and colons removed. For
                // example, "Issue 12-A 10:30" becomes "Issue12A1030", giving
                // "Issue12A1030_Report".
                var fileNamePrefix = (tuple.Item1 ?? string.Empty).Replace(" ", string.Empty).Replace("-", string.Empty).Replace(":", string.Empty);
                this.ViewModel.ExportReportPDFAsync($"{fileNamePrefix}_Report", true);
            }
        }

        // The popover closes even when the sender or its binding context does not match.
        this.PopoverPopupView.IsVisible = false;
    }

    void PdfViewerPopup_ViewAsync(object sender, EventArgs e)
    {
        if (sender is Button button)
        {
            if (button.BindingContext is Tuple<string, string> tuple)
            {
                // Item2 of the same tuple holds the file path to open.
                var filePath = tuple.Item2;
                this.ViewModel.ShowPdfViewerAsync(filePath);
            }
        }

        this.PopoverPopupView.IsVisible = false;
    }

    void PdfViewer_OnDocumentLoaded()
    {
        if (this.ViewModel != null)
        {
            // Reflection checks whether the viewer's runtime type has a property named
            // GestureRecognizers. An empty collection leads to first-time setup, and a non-empty
            // one to re-setup.
            if (this.SfPdfViewer.GetType().GetProperties().Any(propertyInfo => propertyInfo != null && propertyInfo.Name == "GestureRecognizers"))
            {
                if (!this.SfPdfViewer.GestureRecognizers.Any())
                {
                    this.ViewModel.SetupPdfViewerGestures();
                }
                else
                {
                    this.ViewModel.ResetupPdfViewerGestures();
                }
            }
        }
    }

    void PdfViewer_OnTextSearchCompleted()
    {
    }

    void PdfViewer_OnUnhandledException()
    {
        if (this.ViewModel != null)
        {
            // A viewer error is handled by asking the view model to activate a redrawn viewer.
            this.ViewModel.ActivateRedrawnPdfViewer();
        }
    }

    void ImageRotationTestButton_OnClicked(object sender, EventArgs e)
    {
        if (this.ViewModel != null)
        {
            // A ReactiveUI command's Execute returns an observable that runs only once subscribed,
            // so Subscribe is what toggles the flyout.
            this.ViewModel.ImageRotationTest.ToggleFlyoutCommand.Execute().Subscribe();
        }
    }

    #endregion
}

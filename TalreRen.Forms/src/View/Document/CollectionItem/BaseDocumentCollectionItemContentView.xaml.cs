/*
 * Shows one document entry in a collection and exposes its name, subtitle, path, format, thumbnail
 * loader, download state and commands as bindable properties. Each property stores its value in
 * the view's bindable-property store, so parent views and XAML can bind to it. When the binding
 * context changes, the view combines the select and download commands into one tap command.
 */
using Common.Contract;
using TalreRen.Toolkit.XF.Core;
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace TalreRen.Forms.View.Document.CollectionItem
{
    public partial class BaseDocumentCollectionItemContentView : ContentView
    {
        public BaseDocumentCollectionItemContentView()
        {
            // Loads the view's XAML layout, which supplies the TapGestureRecognizer that
            // OnBindingContextChanged sets up.
            InitializeComponent();
        }

        /// <summary>
        /// Each property below only forwards to GetValue/SetValue with its matching
        /// bindable-property key, casting the stored object back to the declared type.
        /// </summary>
        public FileFormatType DocumentFormat
        {
            get => (FileFormatType)GetValue(DocumentFormatProperty);
            set => SetValue(DocumentFormatProperty, value);
        }

        public string DocumentName
        {
            get => (string)GetValue(DocumentNameProperty);
            set => SetValue(DocumentNameProperty, value);
        }

        public string DocumentSubtitle
        {
            get => (string)GetValue(DocumentSubtitleProperty);
            set => SetValue(DocumentSubtitleProperty, value);
        }

        public string DocumentPath
        {
            get => (string)GetValue(DocumentPathProperty);
            set => SetValue(DocumentPathProperty, value);
        }

        /// <summary>
        /// Holds a delegate rather than a stream, so no thumbnail data is produced until the
        /// delegate is invoked.
        /// </summary>
        public Func<Task<Stream>> DocumentThumbnailAsyncLoader
        {
            get => (Func<Task<Stream>>)GetValue(DocumentThumbnailAsyncLoaderProperty);
            set => SetValue(DocumentThumbnailAsyncLoaderProperty, value);
        }

        public bool ShowDocumentPath
        {
            get => (bool)GetValue(ShowDocumentPathProperty);
            set => SetValue(ShowDocumentPathProperty, value);
        }

        /// <summary>
        /// Nullable, so "no progress value" is kept apart from a progress of 0.
        /// </summary>
        public double? DownloadProgress
        {
            get => (double?)GetValue(DownloadProgressProperty);
            set => SetValue(DownloadProgressProperty, value);
        }

        public string DownloadMessage
        {
            get => (string)GetValue(DownloadMessageProperty);
            set => SetValue(DownloadMessageProperty, value);
        }

        public ICommand SelectCommand
        {
            get => (ICommand)GetValue(SelectCommandProperty);
            set => SetValue(SelectCommandProperty, value);
        }

        public ICommand DownloadCommand
        {
            get => (ICommand)GetValue(DownloadCommandProperty);
            set => SetValue(DownloadCommandProperty, value);
        }

        public ICommand DownloadLatestVersionCommand
        {
            get => (ICommand)GetValue(DownloadLatestVersionCommandProperty);
            set => SetValue(DownloadLatestVersionCommandProperty, value);
        }

        public ICommand CancelDownloadCommand
        {
            get => (ICommand)GetValue(CancelDownloadCommandProperty);
            set => SetValue(CancelDownloadCommandProperty, value);
        }

        protected override void OnBindingContextChanged()
        {
            // The base call runs first so the view's own binding-context handling completes before
            // the tap command is rebuilt.
            base.OnBindingContextChanged();

            // Null commands are filtered out, so with neither command set the composite gets an
            // empty list. Select is listed before Download, and the FirstEnabled strategy decides
            // which of them runs on a tap.
            TapGestureRecognizer.Command =
                new CompositeCommand(
                        new ICommand[]
                        {
                            SelectCommand,
                            DownloadCommand
                        }
                        .Where(c => c != null)
                    )
                { ExecutionStrategy = CommandExecutionStrategy.FirstEnabled };
        }
    }
}

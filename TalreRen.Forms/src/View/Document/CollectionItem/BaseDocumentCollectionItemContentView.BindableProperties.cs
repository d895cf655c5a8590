/*
 * Declares the bindable properties through which a document list item view receives its data and
 * four commands from a bound source. Each one is registered against this view type with a null
 * default and one-way binding mode, so values flow from the source into the view and changes made
 * on the view side are not pushed back. The properties fall into display values (format, name,
 * subtitle, path, thumbnail loader), download state (progress and message) and commands for
 * selecting, downloading, downloading the latest version and cancelling a download.
 */
using Common.Contract;
using System;
using System.IO;
using System.Reactive.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalreRen.Forms.View.Document.CollectionItem
{
    public partial class BaseDocumentCollectionItemContentView : global::Xamarin.Forms.ContentView
    {
        /// <summary>
        /// The string name passed to Create must stay identical to the name that XAML and bindings
        /// use, because renaming one without the other breaks the lookup of that property.
        /// </summary>
        public static readonly BindableProperty DocumentFormatProperty =
            BindableProperty.Create(
                "DocumentFormat",
                typeof(FileFormatType),
                typeof(BaseDocumentCollectionItemContentView),
                null,
                BindingMode.OneWay);

        public static readonly BindableProperty DocumentNameProperty =
            BindableProperty.Create(
                "DocumentName",
                typeof(string),
                typeof(BaseDocumentCollectionItemContentView),
                null,
                BindingMode.OneWay);

        public static readonly BindableProperty DocumentSubtitleProperty =
            BindableProperty.Create(
                "DocumentSubtitle",
                typeof(string),
                typeof(BaseDocumentCollectionItemContentView),
                null,
                BindingMode.OneWay);

        public static readonly BindableProperty DocumentPathProperty =
            BindableProperty.Create(
                "DocumentPath",
                typeof(string),
                typeof(BaseDocumentCollectionItemContentView),
                null,
                BindingMode.OneWay);

        /// <summary>
        /// Holds a factory instead of a stream, so no thumbnail data is read until something calls
        /// the delegate and awaits the returned task; with the null default there is no loader to
        /// call.
        /// </summary>
        public static readonly BindableProperty DocumentThumbnailAsyncLoaderProperty =
            BindableProperty.Create(
                "DocumentThumbnailAsyncLoader",
                typeof(Func<Task<Stream>>),
                typeof(BaseDocumentCollectionItemContentView),
                null,
                BindingMode.OneWay);

        public static readonly BindableProperty ShowDocumentPathProperty =
            BindableProperty.Create(
                "ShowDocumentPath",
                typeof(bool),
                typeof(BaseDocumentCollectionItemContentView),
                null,
                BindingMode.OneWay);

        /// <summary>
        /// Typed as a nullable double, so a bound source can set it to null, which stays
        /// distinguishable from a reported progress of 0.
        /// </summary>
        public static readonly BindableProperty DownloadProgressProperty =
            BindableProperty.Create(
                "DownloadProgress",
                typeof(double?),
                typeof(BaseDocumentCollectionItemContentView),
                null,
                BindingMode.OneWay);

        public static readonly BindableProperty DownloadMessageProperty =
            BindableProperty.Create(
                "DownloadMessage",
                typeof(string),
                typeof(BaseDocumentCollectionItemContentView),
                null,
                BindingMode.OneWay);

        /// <summary>
        /// Command properties only carry an ICommand reference supplied by the source; one-way mode
        /// means the view never replaces the source's command.
        /// </summary>
        public static readonly BindableProperty SelectCommandProperty =
            BindableProperty.Create(
                "SelectCommand",
                typeof(ICommand),
                typeof(BaseDocumentCollectionItemContentView),
                null,
                BindingMode.OneWay);

        public static readonly BindableProperty DownloadCommandProperty =
            BindableProperty.Create(
                "DownloadCommand",
                typeof(ICommand),
                typeof(BaseDocumentCollectionItemContentView),
                null,
                BindingMode.OneWay);

        public static readonly BindableProperty DownloadLatestVersionCommandProperty =
            BindableProperty.Create(
                "DownloadLatestVersionCommand",
                typeof(ICommand),
                typeof(BaseDocumentCollectionItemContentView),
                null,
                BindingMode.OneWay);

        /// <summary>
        /// Like the other command properties, this defaults to null, so any code that executes it
        /// has to cope with no command having been bound.
        /// </summary>
        public static readonly BindableProperty CancelDownloadCommandProperty =
            BindableProperty.Create(
                "CancelDownloadCommand",
                typeof(ICommand),
                typeof(BaseDocumentCollectionItemContentView),
                null,
                BindingMode.OneWay);
    }
}

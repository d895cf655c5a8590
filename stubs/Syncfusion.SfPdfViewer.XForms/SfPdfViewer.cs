// Stands in for Syncfusion's SfPdfViewer. It renders no pages here: it holds the loaded document,
// the annotation mode and settings the editor sets, and saves the document back as it was loaded.
using System;
using System.IO;
using System.Threading.Tasks;
using Syncfusion.XForms.PDFViewer;
using Xamarin.Forms;

namespace Syncfusion.SfPdfViewer.XForms
{
    public class SfPdfViewer : ContentView
    {
        public static readonly BindableProperty IsToolbarVisibleProperty =
            BindableProperty.Create(nameof(IsToolbarVisible), typeof(bool), typeof(SfPdfViewer), true);

        private MemoryStream _document;

        public event DocumentLoadedEventHandler DocumentLoaded;
        public event EventHandler<PasswordErrorOccurredEventArgs> PasswordErrorOccurred;
        public event EventHandler<Syncfusion.XForms.PDFViewer.UnhandledExceptionEventArgs> UnhandledException;
        public event EventHandler<TextSearchCompletedEventArgs> TextSearchCompleted;
        public event FreeTextAnnotationSelectedEventHandler FreeTextAnnotationSelected;
        public event FreeTextAnnotationDeselectedEventHandler FreeTextAnnotationDeselected;
        public event FreeTextAnnotationAddedEventHandler FreeTextAnnotationAdded;
        public event InkSelectedEventHandler InkSelected;
        public event InkDeselectedEventHandler InkDeselected;
        public event InkAddedEventHandler InkAdded;
        public event EventHandler PopupAnnotationSelected;
        public event EventHandler PopupAnnotationDeselected;
        public event EventHandler PopupAnnotationAdded;
        public event ShapeAnnotationSelectedEventHandler ShapeAnnotationSelected;
        public event ShapeAnnotationDeselectedEventHandler ShapeAnnotationDeselected;
        public event ShapeAnnotationAddedEventHandler ShapeAnnotationAdded;
        public event EventHandler<StampAnnotationSelectedEventArgs> StampAnnotationSelected;
        public event EventHandler<StampAnnotationDeselectedEventArgs> StampAnnotationDeselected;
        public event EventHandler<StampAnnotationAddedEventArgs> StampAnnotationAdded;
        public event TextMarkupSelectedEventHandler TextMarkupSelected;
        public event TextMarkupDeselectedEventHandler TextMarkupDeselected;
        public event CanUndoModifiedEventHandler CanUndoModified;
        public event CanRedoModifiedEventHandler CanRedoModified;

        public bool IsToolbarVisible
        {
            get => (bool)GetValue(IsToolbarVisibleProperty);
            set => SetValue(IsToolbarVisibleProperty, value);
        }

        public Toolbar Toolbar { get; } = new Toolbar();

        public AnnotationSettings AnnotationSettings { get; } = new AnnotationSettings();

        public AnnotationMode AnnotationMode { get; set; }

        public IAnnotation SelectedAnnotation { get; private set; }

        public bool IsTextSelectionEnabled { get; set; } = true;

        public bool EnableDocumentLinkAnnotation { get; set; } = true;

        public bool EnableFormFilling { get; set; } = true;

        /// <summary>
        /// No annotation is drawn here, so there is never anything to undo or redo.
        /// </summary>
        public bool CanUndo => false;

        public bool CanRedo => false;

        /// <summary>
        /// Reads the whole document and tells DocumentLoaded.
        /// </summary>
        public void LoadDocument(Stream stream)
        {
            _document = new MemoryStream();
            stream.CopyTo(_document);
            DocumentLoaded?.Invoke(this, EventArgs.Empty);
        }

        public void Unload()
        {
            _document = null;
            SelectedAnnotation = null;
        }

        /// <summary>
        /// A copy of the loaded document; null when none is loaded.
        /// </summary>
        public Task<Stream> SaveDocumentAsync() =>
            Task.FromResult<Stream>(_document == null ? null : new MemoryStream(_document.ToArray()));

        public void PerformUndo()
        {
        }

        public void PerformRedo()
        {
        }

        /// <summary>
        /// Ends the ink being drawn, keeping or dropping its strokes, and leaves ink mode.
        /// </summary>
        public void EndInkSession(bool saveInk) => AnnotationMode = AnnotationMode.None;

        public void RemoveAnnotation(IAnnotation annotation)
        {
            if (SelectedAnnotation == annotation)
            {
                SelectedAnnotation = null;
            }
        }

        public void DeselectAnnotation(IAnnotation annotation) => RemoveAnnotation(annotation);

        public void EditFreeTextAnnotation()
        {
        }

        public void EditPopupAnnotationText()
        {
        }
    }

    /// <summary>
    /// The viewer's built-in toolbar; items are shown or hidden by name.
    /// </summary>
    public class Toolbar
    {
        private readonly System.Collections.Generic.Dictionary<string, bool> _itemVisibility = new System.Collections.Generic.Dictionary<string, bool>();

        public void SetToolbarItemVisibility(string toolbarItem, bool isVisible) => _itemVisibility[toolbarItem] = isVisible;
    }

    /// <summary>
    /// Where the viewer's texts come from.
    /// </summary>
    public static class PdfViewerResourceManager
    {
        public static System.Resources.ResourceManager Manager { get; set; }
    }
}

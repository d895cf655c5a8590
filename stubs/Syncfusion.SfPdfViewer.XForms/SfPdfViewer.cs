// Stands in for Syncfusion's SfPdfViewer. It renders no pages here: it holds the loaded document,
// the annotation mode and settings the editor sets, and the annotations added and removed (an ink
// session ended with its strokes kept adds one ink stroke across the first page, as no hand draws
// here), with their undo and redo; saving writes the ink into the document with PDFsharp.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using PdfSharp.Drawing;
using PdfSharp.Pdf.IO;
using Syncfusion.XForms.PDFViewer;
using Xamarin.Forms;

namespace Syncfusion.SfPdfViewer.XForms
{
    /// <summary>
    /// No selection or deselection event is ever raised here, since nothing can be tapped, whereas
    /// Syncfusion's viewer raises them when the user selects or leaves an annotation.
    /// </summary>
    public class SfPdfViewer : ContentView
    {
        public static readonly BindableProperty IsToolbarVisibleProperty =
            BindableProperty.Create(nameof(IsToolbarVisible), typeof(bool), typeof(SfPdfViewer), true);

        private MemoryStream _document;
        private readonly List<IAnnotation> _annotations = new List<IAnnotation>();
        // Each change is the annotation and whether it was added (true) or removed.
        private readonly Stack<(IAnnotation Annotation, bool Added)> _undo = new Stack<(IAnnotation, bool)>();
        private readonly Stack<(IAnnotation Annotation, bool Added)> _redo = new Stack<(IAnnotation, bool)>();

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

        public bool CanUndo => _undo.Count > 0;

        public bool CanRedo => _redo.Count > 0;

        /// <summary>
        /// Reads the whole document and tells DocumentLoaded.
        /// </summary>
        public void LoadDocument(Stream stream)
        {
            _document = new MemoryStream();
            stream.CopyTo(_document);
            // The stream is only copied, not parsed, so a password-protected or broken file still
            // raises DocumentLoaded here; Syncfusion's viewer raises PasswordErrorOccurred for a
            // protected document instead.
            DocumentLoaded?.Invoke(this, EventArgs.Empty);
        }

        public void Unload()
        {
            _document = null;
            SelectedAnnotation = null;
            _annotations.Clear();
            _undo.Clear();
            _redo.Clear();
        }

        /// <summary>
        /// A copy of the loaded document with the kept ink drawn on its first page; null when none
        /// is loaded. Without annotations the bytes are those loaded.
        /// </summary>
        public Task<Stream> SaveDocumentAsync()
        {
            if (_document == null || _annotations.Count == 0)
                return Task.FromResult<Stream>(_document == null ? null : new MemoryStream(_document.ToArray()));

            var saved = new MemoryStream();
            using (var document = PdfReader.Open(new MemoryStream(_document.ToArray()), PdfDocumentOpenMode.Modify))
            {
                var page = document.Pages[0];
                using (var graphics = XGraphics.FromPdfPage(page))
                {
                    foreach (var ink in _annotations.OfType<InkAnnotation>())
                    {
                        var color = ink.Settings.Color;
                        var pen = new XPen(XColor.FromArgb((int)(color.A * 255), (int)(color.R * 255), (int)(color.G * 255), (int)(color.B * 255)), ink.Settings.Thickness);
                        // Every kept ink becomes the same diagonal from the first page's top-left
                        // to its bottom-right corner, in that ink's color and thickness, whereas
                        // Syncfusion's viewer saves the strokes actually drawn, on the pages they
                        // were drawn on.
                        graphics.DrawLine(pen, 0, 0, page.Width.Point, page.Height.Point);
                    }
                }
                document.Save(saved, false);
            }
            saved.Position = 0;
            return Task.FromResult<Stream>(saved);
        }

        public void PerformUndo() => Revert(_undo, _redo);

        public void PerformRedo() => Revert(_redo, _undo);

        /// <summary>
        /// Ends the ink being drawn, keeping or dropping its strokes, and leaves ink mode.
        /// </summary>
        public void EndInkSession(bool saveInk)
        {
            if (saveInk && AnnotationMode == AnnotationMode.Ink)
            {
                var ink = new InkAnnotation();
                ink.Settings.Color = AnnotationSettings.Ink.Color;
                ink.Settings.Thickness = AnnotationSettings.Ink.Thickness;
                Change(ink, true);
                InkAdded?.Invoke(ink, new InkAddedEventArgs());
            }
            AnnotationMode = AnnotationMode.None;
        }

        public void RemoveAnnotation(IAnnotation annotation)
        {
            DeselectAnnotation(annotation);
            if (_annotations.Contains(annotation))
            {
                Change(annotation, false);
            }
        }

        public void DeselectAnnotation(IAnnotation annotation)
        {
            if (SelectedAnnotation == annotation)
            {
                SelectedAnnotation = null;
            }
        }

        private void Change(IAnnotation annotation, bool added)
        {
            Apply(annotation, added);
            _undo.Push((annotation, added));
            _redo.Clear();
            TellUndoRedo();
        }

        private void Revert(Stack<(IAnnotation Annotation, bool Added)> from, Stack<(IAnnotation Annotation, bool Added)> to)
        {
            if (from.Count == 0)
                return;
            var (annotation, added) = from.Pop();
            Apply(annotation, !added);
            to.Push((annotation, !added));
            TellUndoRedo();
        }

        private void Apply(IAnnotation annotation, bool added)
        {
            if (added)
                _annotations.Add(annotation);
            else
                _annotations.Remove(annotation);
        }

        private void TellUndoRedo()
        {
            CanUndoModified?.Invoke(this, new CanUndoModifiedEventArgs { CanUndo = CanUndo });
            CanRedoModified?.Invoke(this, new CanRedoModifiedEventArgs { CanRedo = CanRedo });
        }

        /// <summary>
        /// Does nothing in this stub; Syncfusion's viewer opens the text editor for the selected
        /// free text annotation.
        /// </summary>
        public void EditFreeTextAnnotation()
        {
        }

        /// <summary>
        /// Does nothing in this stub; Syncfusion's viewer opens the text editor for the selected
        /// popup annotation.
        /// </summary>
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

        /// <summary>
        /// Only records the flag; no toolbar is drawn here, so nothing is shown or hidden as it is
        /// in Syncfusion's viewer.
        /// </summary>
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

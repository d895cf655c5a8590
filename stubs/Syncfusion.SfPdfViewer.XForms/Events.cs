// Stands in for Syncfusion's PDF viewer event handlers and event args; an annotation event is raised
// with the annotation as its sender.
using System;

namespace Syncfusion.SfPdfViewer.XForms
{
    public delegate void DocumentLoadedEventHandler(object sender, EventArgs args);

    public delegate void FreeTextAnnotationSelectedEventHandler(object sender, FreeTextAnnotationSelectedEventArgs args);

    public delegate void FreeTextAnnotationDeselectedEventHandler(object sender, FreeTextAnnotationDeselectedEventArgs args);

    public delegate void FreeTextAnnotationAddedEventHandler(object sender, FreeTextAnnotationAddedEventArgs args);

    public delegate void InkSelectedEventHandler(object sender, InkSelectedEventArgs args);

    public delegate void InkDeselectedEventHandler(object sender, InkDeselectedEventArgs args);

    public delegate void InkAddedEventHandler(object sender, InkAddedEventArgs args);

    public delegate void ShapeAnnotationSelectedEventHandler(object sender, ShapeAnnotationSelectedEventArgs args);

    public delegate void ShapeAnnotationDeselectedEventHandler(object sender, ShapeAnnotationDeselectedEventArgs args);

    public delegate void ShapeAnnotationAddedEventHandler(object sender, ShapeAnnotationAddedEventArgs args);

    public delegate void TextMarkupSelectedEventHandler(object sender, TextMarkupSelectedEventArgs args);

    public delegate void TextMarkupDeselectedEventHandler(object sender, TextMarkupDeselectedEventArgs args);

    public delegate void CanUndoModifiedEventHandler(object sender, CanUndoModifiedEventArgs args);

    public delegate void CanRedoModifiedEventHandler(object sender, CanRedoModifiedEventArgs args);

    public class PasswordErrorOccurredEventArgs : EventArgs
    {
        public string Title { get; set; }

        public string Description { get; set; }
    }

    /// <summary>
    /// These annotation event args carry no data here, whereas Syncfusion's report details of the
    /// annotation, such as its page number.
    /// </summary>
    public class FreeTextAnnotationSelectedEventArgs : EventArgs
    {
    }

    public class FreeTextAnnotationDeselectedEventArgs : EventArgs
    {
    }

    public class FreeTextAnnotationAddedEventArgs : EventArgs
    {
    }

    public class InkSelectedEventArgs : EventArgs
    {
    }

    public class InkDeselectedEventArgs : EventArgs
    {
    }

    public class InkAddedEventArgs : EventArgs
    {
    }

    public class ShapeAnnotationSelectedEventArgs : EventArgs
    {
    }

    public class ShapeAnnotationDeselectedEventArgs : EventArgs
    {
    }

    public class ShapeAnnotationAddedEventArgs : EventArgs
    {
    }

    public class StampAnnotationSelectedEventArgs : EventArgs
    {
    }

    public class StampAnnotationDeselectedEventArgs : EventArgs
    {
    }

    public class StampAnnotationAddedEventArgs : EventArgs
    {
    }

    public class TextMarkupSelectedEventArgs : EventArgs
    {
    }

    public class TextMarkupDeselectedEventArgs : EventArgs
    {
    }

    public class CanUndoModifiedEventArgs : EventArgs
    {
        public bool CanUndo { get; set; }
    }

    public class CanRedoModifiedEventArgs : EventArgs
    {
        public bool CanRedo { get; set; }
    }
}

namespace Syncfusion.XForms.PDFViewer
{
    /// <summary>
    /// The viewer met an error while showing the document.
    /// </summary>
    public class UnhandledExceptionEventArgs : EventArgs
    {
    }

    /// <summary>
    /// A text search has gone through the document.
    /// </summary>
    public class TextSearchCompletedEventArgs : EventArgs
    {
    }
}

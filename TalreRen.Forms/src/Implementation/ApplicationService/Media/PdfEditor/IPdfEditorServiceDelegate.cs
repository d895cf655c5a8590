/*
 * Defines a PDF editor's annotation tools and toolbar modes, and the delegate that an editor
 * service calls. The delegate provides three observable streams of tool lists (last used,
 * suggested and allowed), receives a notice when a tool is selected, and reads and writes settings
 * for each tool. Unknown is the first member of AnnotationTool, so it is that enum's default
 * value.
 */
using System;
using System.Collections.Generic;

namespace TalreRen.Forms.Implementation.ApplicationService.Media.PdfEditor
{
    public enum AnnotationTool
    {
        Unknown,
        TextHighlight,
        TextUnderline,
        TextStrikeThrough,
        TextSquiggle,
        ShapeRectangle,
        ShapeCircle,
        ShapeLine,
        ShapeArrow,
        ShapePolygon,
        ShapeCloud,
        ShapePolyline,
        Ink,
        InkEraser,
        FreeText,
        Popup,
        Signature
    }

    public enum ToolbarMode
    {
        DocumentBrowsing,
        AnnotationToolSelection,
        AnnotationInProgress,
        AnnotationSelected
    }

    public interface IPdfEditorServiceDelegate
    {
        IObservable<IEnumerable<AnnotationTool>> ObserveLastUsedAnnotationTools();

        IObservable<IEnumerable<AnnotationTool>> ObserveSuggestedAnnotationTools();

        IObservable<IEnumerable<AnnotationTool>> ObserveAllowedAnnotationTools();

        void OnPdfAnnotationToolSelected(AnnotationTool annotationTool);

        void OnSettingsChanged(AnnotationTool annotationTool, AnnotationToolSettings settings);

        AnnotationToolSettings GetSettings(AnnotationTool annotationTool);
    }
}

// Stands in for Syncfusion's PDF viewer annotation types, modes and settings.
using System;
using Xamarin.Forms;

namespace Syncfusion.SfPdfViewer.XForms
{
    public enum AnnotationMode
    {
        None,
        TextHighlight,
        TextUnderline,
        TextStrikethough,
        TextSquiggly,
        Square,
        Circle,
        Line,
        Arrow,
        Polygon,
        Polyline,
        Ink,
        InkEraser,
        FreeText,
        Popup,
        HandWrittenSignature
    }

    public enum BorderEffect
    {
        None,
        Cloudy
    }

    [Flags]
    public enum AnnotationConstraints
    {
        None = 0,
        Locked = 1
    }

    public interface IAnnotation
    {
    }

    public class InkAnnotationSettings
    {
        public Color Color { get; set; } = Color.Black;

        public float Thickness { get; set; } = 1;
    }

    public class ShapeAnnotationSettings
    {
        public Color StrokeColor { get; set; } = Color.Black;

        public float Thickness { get; set; } = 1;

        public BorderEffect BorderEffect { get; set; }
    }

    public class ShapeToolSettings
    {
        public ShapeAnnotationSettings Settings { get; } = new ShapeAnnotationSettings();
    }

    public class FreeTextAnnotationSettings
    {
        public Color TextColor { get; set; } = Color.Black;

        public float TextSize { get; set; } = 12;
    }

    public class ColorAnnotationSettings
    {
        public Color Color { get; set; } = Color.Yellow;
    }

    public class TextMarkupAnnotationSettings
    {
        public ColorAnnotationSettings Highlight { get; } = new ColorAnnotationSettings();

        public ColorAnnotationSettings Squiggly { get; } = new ColorAnnotationSettings();

        public ColorAnnotationSettings Strikethrough { get; } = new ColorAnnotationSettings();

        public ColorAnnotationSettings Underline { get; } = new ColorAnnotationSettings();
    }

    /// <summary>
    /// The settings new annotations are drawn with.
    /// </summary>
    public class AnnotationSettings
    {
        public bool Flatten { get; set; }

        public bool IsLocked { get; set; }

        public AnnotationConstraints Constraints { get; set; }

        public ShapeToolSettings Rectangle { get; } = new ShapeToolSettings();

        public ShapeToolSettings Circle { get; } = new ShapeToolSettings();

        public ShapeToolSettings Line { get; } = new ShapeToolSettings();

        public ShapeToolSettings Arrow { get; } = new ShapeToolSettings();

        public ShapeToolSettings Polygon { get; } = new ShapeToolSettings();

        public ShapeToolSettings Polyline { get; } = new ShapeToolSettings();

        public InkAnnotationSettings Ink { get; } = new InkAnnotationSettings();

        public InkAnnotationSettings HandwrittenSignature { get; } = new InkAnnotationSettings();

        public FreeTextAnnotationSettings FreeText { get; } = new FreeTextAnnotationSettings();

        public ColorAnnotationSettings Popup { get; } = new ColorAnnotationSettings();

        public TextMarkupAnnotationSettings TextMarkup { get; } = new TextMarkupAnnotationSettings();
    }

    /// <summary>
    /// Here an annotation holds only its settings, with no points or page; Syncfusion's
    /// InkAnnotation is built from its points, settings and page number.
    /// </summary>
    public class InkAnnotation : IAnnotation
    {
        public InkAnnotationSettings Settings { get; } = new InkAnnotationSettings();
    }

    public class HandwrittenSignature : IAnnotation
    {
        public InkAnnotationSettings Settings { get; } = new InkAnnotationSettings();
    }

    public class ShapeAnnotation : IAnnotation
    {
        public ShapeAnnotationSettings Settings { get; } = new ShapeAnnotationSettings();
    }

    public class FreeTextAnnotation : IAnnotation
    {
        public FreeTextAnnotationSettings Settings { get; } = new FreeTextAnnotationSettings();
    }

    public class PopupAnnotation : IAnnotation
    {
        public ColorAnnotationSettings Settings { get; } = new ColorAnnotationSettings();
    }
}

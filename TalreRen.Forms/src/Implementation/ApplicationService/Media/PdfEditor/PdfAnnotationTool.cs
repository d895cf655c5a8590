/*
 * Defines the data used by a PDF annotation toolbar: optional per-tool settings, a category with
 * an icon and a title, and a tool entry that pairs an annotation tool with its icon.
 * FromAnnotationToolEnum is the factory that picks each tool's icon from the enum value.
 */
using System.Drawing;
using Presentation.Contract.Icon;
using Presentation.Icon;

namespace TalreRen.Forms.Implementation.ApplicationService.Media.PdfEditor
{
    /// <summary>
    /// Each setting is nullable, so a tool may carry a color, thickness or text size independently
    /// of the others.
    /// </summary>
    public readonly struct AnnotationToolSettings
    {
        public AnnotationToolSettings(Color? color, double? thickness, double? textSize)
        {
            Color = color;
            Thickness = thickness;
            TextSize = textSize;
        }

        public Color? Color { get; }
       
        public double? Thickness { get; }
        
        public double? TextSize { get; }
    }
    
    public class PdfAnnotationCategory
    {
        public IFontBasedIcon Icon { get; set; }
        public string Title { get; set; }
    }
    
    public class PdfAnnotationTool
    {
        public IFontBasedIcon Icon { get; set; }
        public AnnotationTool AnnotationTool { get; set; }

        /// <summary>
        /// Maps each tool to an icon code. StrikeThrough uses the FontAwesome helper and all others
        /// use Material Design. TextSquiggle and ShapeCloud share the same cloud icon, and any enum
        /// value not listed falls back to the help icon.
        /// </summary>
        internal static PdfAnnotationTool FromAnnotationToolEnum(AnnotationTool annotationTool)
        {
            return new PdfAnnotationTool
            {
                Icon = annotationTool switch
                {
                    AnnotationTool.TextHighlight => MaterialDesignIconsHelper.FromCode("mdi-format-color-highlight"),
                    AnnotationTool.TextUnderline => MaterialDesignIconsHelper.FromCode("mdi-format-underline"),
                    AnnotationTool.TextStrikeThrough => FontAwesomeHelper.FromCode("fas fa-strikethrough"),
                    AnnotationTool.TextSquiggle => MaterialDesignIconsHelper.FromCode("mdi-cloud-outline"),
                    AnnotationTool.ShapeRectangle => MaterialDesignIconsHelper.FromCode("mdi-rectangle-outline"),
                    AnnotationTool.ShapeCircle => MaterialDesignIconsHelper.FromCode("mdi-circle-outline"),
                    AnnotationTool.ShapeLine => MaterialDesignIconsHelper.FromCode("mdi-vector-line"),
                    AnnotationTool.ShapeArrow => MaterialDesignIconsHelper.FromCode("mdi-arrow-top-right"),
                    AnnotationTool.ShapePolygon => MaterialDesignIconsHelper.FromCode("mdi-shape-polygon-plus"),
                    AnnotationTool.ShapeCloud => MaterialDesignIconsHelper.FromCode("mdi-cloud-outline"),
                    AnnotationTool.ShapePolyline => MaterialDesignIconsHelper.FromCode("mdi-vector-polyline"),
                    AnnotationTool.Signature => MaterialDesignIconsHelper.FromCode("mdi-signature-freehand"),
                    AnnotationTool.Ink => MaterialDesignIconsHelper.FromCode("mdi-fountain-pen-tip"),
                    AnnotationTool.InkEraser => MaterialDesignIconsHelper.FromCode("mdi-eraser"),
                    AnnotationTool.FreeText => MaterialDesignIconsHelper.FromCode("mdi-text-recognition"),
                    AnnotationTool.Popup => MaterialDesignIconsHelper.FromCode("mdi-comment-outline"),
                    _ => MaterialDesignIconsHelper.FromCode("mdi-help")
                },
                AnnotationTool = annotationTool
            };
        }
    }
}

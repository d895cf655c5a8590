/*
 * Code-behind for the PDF editor page. It turns color picker and slider events into plain values
 * through add/remove handler pairs and event-pattern selectors in the shape Rx event conversion
 * expects. It keeps the toolbar bottom sheet's expansion in step with the view model's ToolbarMode
 * in both directions.
 */
using System;
using System.CodeDom.Compiler;
using System.Drawing;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Autofac;
using Presentation.Contract.Disposable;
using Presentation.Contract.Icon;
using Presentation.Contract.Rendering;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Common.Reactive.Contract.Functional;
using Presentation.Contract.Media;
using Presentation.UI.Generic.Contract.CommonView;
using TalreRen.Forms.View.Base;
using TalreRen.Toolkit.XF.Controls;

namespace TalreRen.Forms
{
    namespace Implementation.ApplicationService.Media.PdfEditor
    {
        public partial class PdfEditorServiceContentPage :
            BaseContentPage<PdfEditorServiceViewModel>, global::ApplicationService.Contract.Media.IPdfEditorService
        {
            /// <summary>
            /// Unpacks the four-part tuple, drops its bool, and groups the three tool lists through
            /// GetCategories.
            /// </summary>
            private System.Collections.Generic.IEnumerable<System.Linq.IGrouping<PdfAnnotationCategory, PdfAnnotationTool>> GetAnnotationToolCategories(
                System.ValueTuple<System.Collections.Generic.IEnumerable<AnnotationTool>, 
                    System.Collections.Generic.IEnumerable<AnnotationTool>, 
                    System.Collections.Generic.IEnumerable<AnnotationTool>, bool> x)
            {
                var (categories, annotations, formFields, _) = x;
                return GetCategories(categories, annotations, formFields);
            }

            /// <summary>
            /// Add and remove come in pairs so a subscription can be undone; removal only detaches
            /// if it is given the same delegate instance that was added.
            /// </summary>
            private void AddSelectedColorChangedHandler(System.EventHandler<ColorPicker.BaseClasses.ColorPickerEventArgs.ColorChangedEventArgs> h)
            {
                ColorCircle.SelectedColorChanged += h;
            }
            private void RemoveSelectedColorChangedHandler(System.EventHandler<ColorPicker.BaseClasses.ColorPickerEventArgs.ColorChangedEventArgs> h)
            {
                ColorCircle.SelectedColorChanged -= h;
            }

            private void AddThicknessChangedHandler(System.EventHandler<Xamarin.Forms.ValueChangedEventArgs> h)
            {
                ThicknessSlider.ValueChanged += h;
            }
            private void RemoveThicknessChangedHandler(System.EventHandler<Xamarin.Forms.ValueChangedEventArgs> h)
            {
                ThicknessSlider.ValueChanged -= h;
            }

            private void AddTextSizeChangedHandler(System.EventHandler<Xamarin.Forms.ValueChangedEventArgs> h)
            {
                TextSizeSlider.ValueChanged += h;
            }

            private void RemoveTextSizeChangedHandler(System.EventHandler<Xamarin.Forms.ValueChangedEventArgs> h)
            {
                TextSizeSlider.ValueChanged -= h;
            }

            /// <summary>
            /// Only AnnotationToolSelection expands the sheet; every other mode, including any
            /// value not listed, collapses it.
            /// </summary>
            private void ApplyToolbarMode(ToolbarMode toolbarMode)
            {
                ToolbarBottomSheetView.IsExpanded = toolbarMode switch
                {
                    ToolbarMode.DocumentBrowsing => false,
                    ToolbarMode.AnnotationToolSelection => true,
                    ToolbarMode.AnnotationInProgress => false,
                    ToolbarMode.AnnotationSelected => false,
                    _ => false
                };
            }

            /// <summary>
            /// The chosen tool is ignored, so picking any tool collapses the sheet.
            /// </summary>
            private void CollapseToolbar(AnnotationTool annotationTool)
            {
                ToolbarBottomSheetView.IsExpanded = false;
            }

            private void OnToolbarExpandedChanged(bool toolbarExpanded)
            {
                // The mode is read once before either check, so the second test sees the original
                // mode. Example: DocumentBrowsing plus expanded becomes AnnotationToolSelection,
                // and the second check does not turn it straight back. In AnnotationInProgress or
                // AnnotationSelected, expanding or collapsing leaves the mode unchanged.
                var toolbarMode = ViewModel.ToolbarMode;
                if (toolbarMode == ToolbarMode.DocumentBrowsing & toolbarExpanded)
                    ViewModel.ToolbarMode = ToolbarMode.AnnotationToolSelection;
                if (toolbarMode == ToolbarMode.AnnotationToolSelection && !toolbarExpanded)
                    ViewModel.ToolbarMode = ToolbarMode.DocumentBrowsing;
            }

            /// <summary>
            /// Returns true only when the tuple's fourth item is false.
            /// </summary>
            private static bool ShouldUpdateAnnotationTools(
                System.ValueTuple<System.Collections.Generic.IEnumerable<AnnotationTool>,
                    System.Collections.Generic.IEnumerable<AnnotationTool>,
                    System.Collections.Generic.IEnumerable<AnnotationTool>, bool> x)
            {
                return !x.Item4;
            }

            private static System.Drawing.Color ToDrawingColor(
                System.Reactive.EventPattern<ColorPicker.BaseClasses.ColorPickerEventArgs.ColorChangedEventArgs> x)
            {
                // Xamarin.Forms color components are doubles from 0 to 1, while FromArgb takes
                // integers from 0 to 255.
                Xamarin.Forms.Color color = x.EventArgs.NewColor;
                // Each component is scaled by 255 and truncated, not rounded; for example, 0.5
                // becomes 127.5 and then 127. Inputs in the 0 to 1 range stay within what FromArgb
                // accepts.
                return System.Drawing.Color.FromArgb((int)(color.A * 255d), (int)(color.R * 255d),
                    (int)(color.G * 255d), (int)(color.B * 255d));
            }

            /// <summary>
            /// Passes the slider's new value through unchanged, with no rounding or clamping, so
            /// the result stays within the slider's own range.
            /// </summary>
            private static double GetThicknessValue(System.Reactive.EventPattern<Xamarin.Forms.ValueChangedEventArgs> x)
            {
                return x.EventArgs.NewValue;
            }

            /// <summary>
            /// Same as GetThicknessValue, kept separate for the text size slider.
            /// </summary>
            private static double GetTextSizeValue(System.Reactive.EventPattern<Xamarin.Forms.ValueChangedEventArgs> x)
            {
                return x.EventArgs.NewValue;
            }
        }
    }
}

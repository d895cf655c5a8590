/*
 * Extension methods for a Syncfusion SfPdfViewer. One method sets the viewer's toolbar so that
 * viewing, navigation, search and print items stay visible and the editing and annotation items
 * are hidden. The other methods turn viewer events into Rx observables with
 * Observable.FromEventPattern. Handlers are attached only when an observable is subscribed and are
 * detached when that subscription is disposed. Each observable emits a first value through
 * StartWith, and the argument to StartWith is read when the method is called, not when someone
 * subscribes.
 */
using System;
using System.Reactive.Linq;
using Syncfusion.SfPdfViewer.XForms;

namespace TalreRen.Forms.Extensions
{
    /// <summary>
    /// Holds no state. Each call builds new observables, and every subscription to them attaches
    /// its own set of handlers to the viewer.
    /// </summary>
    public static class SfPdfViewerExtensions
    {
        /// <summary>
        /// Forwards to the toolbar overload using the viewer's own Toolbar. Reading that property
        /// on a null viewer throws before any item is changed.
        /// </summary>
        public static void DisableAnnotationToolbar(this SfPdfViewer pdfViewer) => DisableAnnotationToolbar(pdfViewer.Toolbar);
        /// <summary>
        /// Every listed item gets an explicit value, shown or hidden, so the end state does not
        /// depend on what was visible before, and calling this twice gives the same result. The
        /// items left visible are view mode, bookmark, page entry and count, previous and next
        /// page, the search items, more-options, print, done and the page-count separator. Items
        /// not named here keep whatever visibility they already had.
        /// </summary>
        public static void DisableAnnotationToolbar(this Toolbar toolbar)
        {
            toolbar.SetToolbarItemVisibility("page-view-mode", true);
            toolbar.SetToolbarItemVisibility("continuous-page", true);
            toolbar.SetToolbarItemVisibility("page-by-page", true);
            toolbar.SetToolbarItemVisibility("bookmark", true);
            toolbar.SetToolbarItemVisibility("page-entry", true);
            toolbar.SetToolbarItemVisibility("page-count", true);
            toolbar.SetToolbarItemVisibility("previous-page", true);
            toolbar.SetToolbarItemVisibility("next-page", true);
            toolbar.SetToolbarItemVisibility("search", true);
            toolbar.SetToolbarItemVisibility("search-back", true);
            toolbar.SetToolbarItemVisibility("search-bar", true);
            toolbar.SetToolbarItemVisibility("search-clear", true);
            toolbar.SetToolbarItemVisibility("search-next", true);
            toolbar.SetToolbarItemVisibility("more-options", true);
            // Undo, redo and save are hidden because nothing can be edited without the annotation
            // tools, while print stays available.
            toolbar.SetToolbarItemVisibility("undo", false);
            toolbar.SetToolbarItemVisibility("redo", false);
            toolbar.SetToolbarItemVisibility("save", false);
            toolbar.SetToolbarItemVisibility("print", true);
            // The annotation entry point and each of its sub-menus are hidden below, so none of
            // the annotation tools can be reached from the toolbar.
            toolbar.SetToolbarItemVisibility("annotation", false);
            toolbar.SetToolbarItemVisibility("annotation-back", false);
            toolbar.SetToolbarItemVisibility("text-markups", false);
            toolbar.SetToolbarItemVisibility("text-markups-back", false);
            toolbar.SetToolbarItemVisibility("text-underline", false);
            toolbar.SetToolbarItemVisibility("text-strikethrough", false);
            toolbar.SetToolbarItemVisibility("text-squiggly", false);
            toolbar.SetToolbarItemVisibility("shapes", false);
            toolbar.SetToolbarItemVisibility("shapes-back", false);
            toolbar.SetToolbarItemVisibility("rectangle", false);
            toolbar.SetToolbarItemVisibility("ellipse", false);
            toolbar.SetToolbarItemVisibility("line", false);
            toolbar.SetToolbarItemVisibility("arrow", false);
            toolbar.SetToolbarItemVisibility("polygon", false);
            toolbar.SetToolbarItemVisibility("polyline", false);
            toolbar.SetToolbarItemVisibility("cloud", false);
            toolbar.SetToolbarItemVisibility("ink", false);
            toolbar.SetToolbarItemVisibility("undo-ink", false);
            toolbar.SetToolbarItemVisibility("redo-ink", false);
            // Done stays visible, so any toolbar state that shows it still has a way back out.
            toolbar.SetToolbarItemVisibility("done", true);
            toolbar.SetToolbarItemVisibility("free-text", false);
            toolbar.SetToolbarItemVisibility("signature", false);
            toolbar.SetToolbarItemVisibility("selected-annotation", false);
            toolbar.SetToolbarItemVisibility("edited-annotation", false);
            toolbar.SetToolbarItemVisibility("selected-annotation-back", false);
            toolbar.SetToolbarItemVisibility("selected-annotation-color", false);
            toolbar.SetToolbarItemVisibility("edited-annotation-color", false);
            // These are the colour choices shown for a selected or edited annotation. They are
            // hidden along with the annotation menus.
            toolbar.SetToolbarItemVisibility("magenta", false);
            toolbar.SetToolbarItemVisibility("black", false);
            toolbar.SetToolbarItemVisibility("red", false);
            toolbar.SetToolbarItemVisibility("green", false);
            toolbar.SetToolbarItemVisibility("yellow", false);
            toolbar.SetToolbarItemVisibility("blue", false);
            toolbar.SetToolbarItemVisibility("cyan", false);
            toolbar.SetToolbarItemVisibility("opacity", false);
            toolbar.SetToolbarItemVisibility("opacity-slider", false);
            toolbar.SetToolbarItemVisibility("font-size", false);
            toolbar.SetToolbarItemVisibility("font-label", false);
            toolbar.SetToolbarItemVisibility("font-range-slider", false);
            toolbar.SetToolbarItemVisibility("selected-annotation-thickness", false);
            toolbar.SetToolbarItemVisibility("edited-annotation-thickness", false);
            // The fixed thickness choices are hidden, along with the thickness entries just above
            // them.
            toolbar.SetToolbarItemVisibility("1pt-thickness", false);
            toolbar.SetToolbarItemVisibility("3pt-thickness", false);
            toolbar.SetToolbarItemVisibility("5pt-thickness", false);
            toolbar.SetToolbarItemVisibility("7pt-thickness", false);
            toolbar.SetToolbarItemVisibility("9pt-thickness", false);
            toolbar.SetToolbarItemVisibility("edited-annotation-font-size", false);
            toolbar.SetToolbarItemVisibility("edited-annotation-modify-free-text", false);
            toolbar.SetToolbarItemVisibility("edited-annotation-delete", false);
            // Kept visible because it sits next to the page-count item, which is also visible.
            toolbar.SetToolbarItemVisibility("pagecount-separator", true);
            toolbar.SetToolbarItemVisibility("popup", false);
            toolbar.SetToolbarItemVisibility("popup-iconselector", false);
            toolbar.SetToolbarItemVisibility("selected-popup-iconselector", false);
            toolbar.SetToolbarItemVisibility("popup-comment", false);
            toolbar.SetToolbarItemVisibility("popup-note", false);
            toolbar.SetToolbarItemVisibility("popup-help", false);
            toolbar.SetToolbarItemVisibility("popup-insert", false);
            toolbar.SetToolbarItemVisibility("popup-key", false);
            toolbar.SetToolbarItemVisibility("popup-newparagraph", false);
            toolbar.SetToolbarItemVisibility("popup-paragraph", false);
            // The eraser controls that work with ink are hidden, like the ink items above.
            toolbar.SetToolbarItemVisibility("ink-eraser", false);
            toolbar.SetToolbarItemVisibility("undo-eraser", false);
            toolbar.SetToolbarItemVisibility("redo-eraser", false);
        }

        /// <summary>
        /// Merges twelve streams, one selected and one deselected stream for each of six annotation
        /// kinds. The result is a single stream holding the current selection, or null when nothing
        /// is selected. Values arrive in the order the viewer raises the events, so the last event
        /// received decides what a subscriber sees. The first value is the SelectedAnnotation read
        /// when this method runs, which may be stale for a later subscriber.
        /// </summary>
        public static IObservable<IAnnotation> OnAnnotationSelectionChanged(this SfPdfViewer pdfViewer)
        {
            // If the sender is not an IAnnotation, the `as` cast gives null and the viewer's
            // SelectedAnnotation at that moment is used instead. The other selected streams below
            // follow the same rule.
            var textAnnotationSelected = Observable.FromEventPattern<FreeTextAnnotationSelectedEventHandler, FreeTextAnnotationSelectedEventArgs>(
                h => pdfViewer.FreeTextAnnotationSelected += h,
                h => pdfViewer.FreeTextAnnotationSelected -= h).Select(a => a.Sender as IAnnotation ?? pdfViewer.SelectedAnnotation);
            // Every deselect event maps to null, which consumers read as nothing being selected.
            // The other deselected streams do the same.
            var textAnnotationDeselected = Observable.FromEventPattern<FreeTextAnnotationDeselectedEventHandler, FreeTextAnnotationDeselectedEventArgs>(
                h => pdfViewer.FreeTextAnnotationDeselected += h,
                h => pdfViewer.FreeTextAnnotationDeselected -= h).Select(_ => default(IAnnotation));
            var inkAnnotationSelected = Observable.FromEventPattern<InkSelectedEventHandler, InkSelectedEventArgs>(
                h => pdfViewer.InkSelected += h,
                h => pdfViewer.InkSelected -= h).Select(a => a.Sender as IAnnotation ?? pdfViewer.SelectedAnnotation);
            var inkAnnotationDeselected = Observable.FromEventPattern<InkDeselectedEventHandler, InkDeselectedEventArgs>(
                h => pdfViewer.InkDeselected += h,
                h => pdfViewer.InkDeselected -= h).Select(_ => default(IAnnotation));
            // Uses the non-generic overload, which takes plain EventHandler add and remove
            // actions, so the popup events must be of type EventHandler.
            var popupAnnotationSelected = Observable.FromEventPattern(
                h => pdfViewer.PopupAnnotationSelected += h,
                h => pdfViewer.PopupAnnotationSelected -= h).Select(a => a.Sender as IAnnotation ?? pdfViewer.SelectedAnnotation);
            var popupAnnotationDeselected = Observable.FromEventPattern(
                h => pdfViewer.PopupAnnotationDeselected += h,
                h => pdfViewer.PopupAnnotationDeselected -= h).Select(_ => default(IAnnotation));
            var shapeAnnotationSelected = Observable.FromEventPattern<ShapeAnnotationSelectedEventHandler, ShapeAnnotationSelectedEventArgs>(
                h => pdfViewer.ShapeAnnotationSelected += h,
                h => pdfViewer.ShapeAnnotationSelected -= h).Select(a => a.Sender as IAnnotation ?? pdfViewer.SelectedAnnotation);
            var shapeAnnotationDeselected = Observable.FromEventPattern<ShapeAnnotationDeselectedEventHandler, ShapeAnnotationDeselectedEventArgs>(
                h => pdfViewer.ShapeAnnotationDeselected += h,
                h => pdfViewer.ShapeAnnotationDeselected -= h).Select(_ => default(IAnnotation));
            // The stamp events use the generic EventHandler<T>, so that delegate type is given
            // explicitly.
            var stampAnnotationSelected = Observable.FromEventPattern<EventHandler<StampAnnotationSelectedEventArgs>, StampAnnotationSelectedEventArgs>(
                h => pdfViewer.StampAnnotationSelected += h,
                h => pdfViewer.StampAnnotationSelected -= h).Select(a => a.Sender as IAnnotation ?? pdfViewer.SelectedAnnotation);
            var stampAnnotationDeselected = Observable.FromEventPattern<EventHandler<StampAnnotationDeselectedEventArgs>, StampAnnotationDeselectedEventArgs>(
                h => pdfViewer.StampAnnotationDeselected += h,
                h => pdfViewer.StampAnnotationDeselected -= h).Select(_ => default(IAnnotation));
            var textMarkupSelected = Observable.FromEventPattern<TextMarkupSelectedEventHandler, TextMarkupSelectedEventArgs>(
                h => pdfViewer.TextMarkupSelected += h,
                h => pdfViewer.TextMarkupSelected -= h).Select(a => a.Sender as IAnnotation ?? pdfViewer.SelectedAnnotation);
            var textMarkupDeselected = Observable.FromEventPattern<TextMarkupDeselectedEventHandler, TextMarkupDeselectedEventArgs>(
                h => pdfViewer.TextMarkupDeselected += h,
                h => pdfViewer.TextMarkupDeselected -= h).Select(_ => default(IAnnotation));

            // Merge completes only when all twelve sources complete, and event-based sources never
            // complete by themselves. A subscriber must dispose its subscription to detach the
            // handlers from the viewer.
            return Observable.Merge(
                textAnnotationSelected,
                textAnnotationDeselected,
                inkAnnotationSelected,
                inkAnnotationDeselected,
                popupAnnotationSelected,
                popupAnnotationDeselected,
                shapeAnnotationSelected,
                shapeAnnotationDeselected,
                stampAnnotationSelected,
                stampAnnotationDeselected,
                textMarkupSelected,
                textMarkupDeselected).StartWith(pdfViewer.SelectedAnnotation);
        }

        /// <summary>
        /// Emits only when one of the five added events fires, and reads AnnotationMode at that
        /// moment. For example, two inks added in a row both emit the same mode, because nothing
        /// filters out repeated values. The first value is the mode read when this method is
        /// called.
        /// </summary>
        public static IObservable<AnnotationMode> OnAnnotationModeChanged(this SfPdfViewer pdfViewer)
        {
            var textAnnotationAdded = Observable.FromEventPattern<FreeTextAnnotationAddedEventHandler, FreeTextAnnotationAddedEventArgs>(
                h => pdfViewer.FreeTextAnnotationAdded += h,
                h => pdfViewer.FreeTextAnnotationAdded -= h).Select(_ => pdfViewer.AnnotationMode);
            var inkAnnotationAdded = Observable.FromEventPattern<InkAddedEventHandler, InkAddedEventArgs>(
                h => pdfViewer.InkAdded += h,
                h => pdfViewer.InkAdded -= h).Select(_ => pdfViewer.AnnotationMode);
            // Same non-generic overload as the popup selection stream, so this event must also be
            // of type EventHandler.
            var popupAnnotationAdded = Observable.FromEventPattern(
                h => pdfViewer.PopupAnnotationAdded += h,
                h => pdfViewer.PopupAnnotationAdded -= h).Select(_ => pdfViewer.AnnotationMode);
            var shapeAnnotationAdded = Observable.FromEventPattern<ShapeAnnotationAddedEventHandler, ShapeAnnotationAddedEventArgs>(
                h => pdfViewer.ShapeAnnotationAdded += h,
                h => pdfViewer.ShapeAnnotationAdded -= h).Select(_ => pdfViewer.AnnotationMode);
            var stampAnnotationAdded = Observable.FromEventPattern<EventHandler<StampAnnotationAddedEventArgs>, StampAnnotationAddedEventArgs>(
                h => pdfViewer.StampAnnotationAdded += h,
                h => pdfViewer.StampAnnotationAdded -= h).Select(_ => pdfViewer.AnnotationMode);
            return Observable.Merge(
                textAnnotationAdded,
                inkAnnotationAdded,
                popupAnnotationAdded,
                shapeAnnotationAdded,
                stampAnnotationAdded).StartWith(pdfViewer.AnnotationMode);
        }

        /// <summary>
        /// Each value after the first comes from the CanRedo flag in the event args, not from
        /// re-reading the viewer. The first value is CanRedo as it was when this method was called.
        /// </summary>
        public static IObservable<bool> OnCanRedoChanged(this SfPdfViewer pdfViewer) =>
            Observable.FromEventPattern<CanRedoModifiedEventHandler, CanRedoModifiedEventArgs>(
                h => pdfViewer.CanRedoModified += h,
                h => pdfViewer.CanRedoModified -= h).Select(x => x.EventArgs.CanRedo).StartWith(pdfViewer.CanRedo);
        /// <summary>
        /// Works the same way as the redo stream: values come from the CanUndo flag in the event
        /// args, and the first value is the viewer's CanUndo read at call time.
        /// </summary>
        public static IObservable<bool> OnCanUndoChanged(this SfPdfViewer pdfViewer) =>
            Observable.FromEventPattern<CanUndoModifiedEventHandler, CanUndoModifiedEventArgs>(
                h => pdfViewer.CanUndoModified += h,
                h => pdfViewer.CanUndoModified -= h).Select(x => x.EventArgs.CanUndo).StartWith(pdfViewer.CanUndo);
    }
}

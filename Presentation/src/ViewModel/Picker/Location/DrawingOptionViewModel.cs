/*
 * Wraps a drawing as a picker option whose id and text are the drawing's id and title. The
 * constructor passes the drawing through AssertNotNull before storing it, so the accessors below
 * read the field without null checks.
 */
using System.Reactive.Linq;
using Business.Contract.Model.Drawing;
using ReactiveUI.Fody.Helpers;
using Common.Extension;
using EntitySynchronizer.Contract.Entity;
using Business.Contract.Model.Category;
using Business.Contract.Service.Drawing;
using Presentation.Contract.Service.PlanViewer;
using Presentation.ViewModel.PlanViewer.Control.Session;
using Common.Reactive;
using System.Reactive.Disposables;
using Presentation.ViewModel.PlanViewer.Control;
using ReactiveUI;

namespace Presentation.ViewModel.Picker.Location
{
    public class DrawingOptionViewModel : BaseOptionViewModel
    {
        private readonly IDrawing _drawing;

        public DrawingOptionViewModel(IDrawing drawing)
        {
            drawing.AssertNotNull(nameof(drawing));
            _drawing = drawing;
        }

        public override string Id => _drawing.Id;

        public override string Text => _drawing.Title;

        /// <summary>
        /// Option and Drawing both return the same wrapped drawing instance.
        /// </summary>
        internal IDrawing Option => _drawing;

        internal IDrawing Drawing => _drawing;
    }

}

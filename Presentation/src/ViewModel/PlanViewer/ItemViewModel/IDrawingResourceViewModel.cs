/*
 * A drawing image resource with an id and an optional image size; it is disposable, like every
 * resource view model.
 */
using System;
using System.Drawing;
using Presentation.ViewModel.Resource;

namespace Presentation.ViewModel.PlanViewer.ItemViewModel
{
    /// <summary>
    /// Encapsulate Drawing Resource
    /// </summary>
    public interface IDrawingResourceViewModel : IResourceViewModel, IDisposable
    {
        string Id { get; }

        public Size? DrawingImageSize { get; }
    }
}

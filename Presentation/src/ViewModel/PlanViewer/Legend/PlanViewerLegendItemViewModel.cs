/*
 * Holds a single plan viewer legend entry: a title and a factory that yields the image stream to
 * draw beside it. Both are checked with AssertNotNull in the constructor and are not changed
 * afterwards.
 */
using System;
using System.IO;
using Common.Contract.Logger;
using Common.Extension;
using Common.Reactive.Contract.Provider;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.EventTracking;

namespace Presentation.ViewModel.PlanViewer.Legend
{
    public class PlanViewerLegendItemViewModel : ActivableBaseViewModel
    {
        private readonly string _title;
        private readonly Func<Stream> _imageStream;

        public PlanViewerLegendItemViewModel(
            ILogger logger,
            ISchedulerProvider schedulerProvider,
            IEventTracker eventTracker,
            IErrorTracker errorTracker,
            string title,
            Func<Stream> imageStream) : base(logger, schedulerProvider, eventTracker, errorTracker)
        {
            title.AssertNotNull(nameof(title));
            imageStream.AssertNotNull(nameof(imageStream));

            _title = title;
            _imageStream = imageStream;
        }

        public string Title => _title;

        /// <summary>
        /// The factory itself is exposed, so each consumer decides when to open the stream.
        /// </summary>
        public Func<Stream> ImageStream => _imageStream;
    }
}

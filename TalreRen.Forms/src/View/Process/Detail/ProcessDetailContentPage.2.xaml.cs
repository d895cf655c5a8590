/*
 * Registers three bindable properties on the process detail page: two height ratios for the plan
 * viewer container and a plan viewer wrapper, each settable from XAML or bindings.
 */
using ReactiveUI;
using TalreRen.Forms.View.Base;
using Presentation.UI.Generic.PlanViewer.Control;
using System.Reactive.Disposables;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Presentation.ViewModel.Process.Detail;
using System.IO;
using ReactiveUI.Validation.Extensions;

namespace TalreRen.Forms.View.Process.Detail
{
    public partial class ProcessDetailContentPage : BaseWithBannerContentPage<ProcessDetailViewModel>
    {
        /// <summary>
        /// A double that defaults to 0.15 when nothing sets it.
        /// </summary>
        public static readonly BindableProperty PlanViewerContainerMinHeightRatioProperty =
            BindableProperty.Create(nameof(PlanViewerContainerMinHeightRatio), typeof(double), typeof(ProcessDetailContentPage), 0.15);

        /// <summary>
        /// A double that defaults to 0.5, above the 0.15 default of the minimum ratio.
        /// </summary>
        public static readonly BindableProperty PlanViewerContainerMaxHeightRatioProperty =
            BindableProperty.Create(nameof(PlanViewerContainerMaxHeightRatio), typeof(double), typeof(ProcessDetailContentPage), 0.5);

        /// <summary>
        /// Registered under the name "Wrapper". No default value is given, so it starts as null
        /// until something assigns a wrapper.
        /// </summary>
        public static readonly BindableProperty PlanViewerWrapperProperty =
            BindableProperty.Create("Wrapper", typeof(PlanViewerWebViewWrapper), typeof(ProcessDetailContentPage));
    }
}

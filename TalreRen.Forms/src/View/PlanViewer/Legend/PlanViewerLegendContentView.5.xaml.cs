/*
 * Gives the legend content view for PlanViewerLegendViewModel a parameterless constructor.
 */
using Presentation.ViewModel.PlanViewer.Legend;
using TalreRen.Forms.View.Base;
using System;
using Xamarin.Forms.Xaml;

namespace TalreRen.Forms.View.PlanViewer.Legend
{
    public partial class PlanViewerLegendContentView : BaseContentView<PlanViewerLegendViewModel>
    {
        /// <summary>
        /// Passes null for both base arguments, and any call to this constructor raises an Obsolete
        /// compiler warning.
        /// </summary>
        [Obsolete]
        public PlanViewerLegendContentView() : base(null, null)
        {

        }
    }
}

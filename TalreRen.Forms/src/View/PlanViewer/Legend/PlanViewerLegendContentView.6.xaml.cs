using System.Runtime.CompilerServices;
using Autofac;
using Presentation.Contract;
using Presentation.Contract.NavigationCoordinator.Base;
using Presentation.Contract.ViewHelper;
using Presentation.ViewModel.PlanViewer.Legend;
using ReactiveUI;
using TalreRen.Forms.View.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalreRen.Forms.View.PlanViewer.Legend
{
	public partial class PlanViewerLegendContentView : BaseContentView<PlanViewerLegendViewModel>
	{
		#region Constructor

		/// <summary>
		///  Constructor
		/// </summary>
		public PlanViewerLegendContentView()
		{
		}

		#endregion Constructor
	}
}

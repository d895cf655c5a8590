/*
 * Holds a master and a detail view activator without checking them; the navigation service builds
 * a flyout only when both are page activators.
 */
using ApplicationService.Navigation.ViewActivator;

namespace ApplicationService.Xamarin.Forms.View.Activator
{
	public class XamarinFormsMasterDetailViewActivator : IMasterDetailViewActivator
	{
		public XamarinFormsMasterDetailViewActivator(IViewActivator masterViewActivator, IViewActivator detailViewActivator)
		{
			MasterViewActivator = masterViewActivator;
			DetailViewActivator = detailViewActivator;
		}

		public IViewActivator MasterViewActivator { get; set; }

		public IViewActivator DetailViewActivator { get; set; }
	}
}

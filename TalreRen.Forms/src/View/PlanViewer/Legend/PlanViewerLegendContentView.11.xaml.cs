/*
 * Builds the view for one legend group: a square image from the group's Key above a vertical list
 * of its entries. Spacing, padding and image size come from dynamic resources, so they follow
 * changes to the resource dictionaries.
 */
using FFImageLoading.Forms;
using Presentation.ViewModel.PlanViewer.Legend;
using TalreRen.Forms.View.Base;
using TalreRen.Toolkit.XF.Converters;
using Xamarin.Forms;

namespace TalreRen.Forms.View.PlanViewer.Legend
{
	public partial class PlanViewerLegendContentView : BaseContentView<PlanViewerLegendViewModel>
	{
		private object CreateProcessTemplateLegendGroupView()
		{
			var groupLayout = new StackLayout
			{
				Orientation = StackOrientation.Vertical
			};
			groupLayout.SetDynamicResource(StackLayout.SpacingProperty, "SmallSpacing");
			groupLayout.SetDynamicResource(Layout.PaddingProperty, "MediumPaddingAll");

			var legendImage = new TalreRen.Toolkit.XF.Controls.Image
			{
				VerticalOptions = LayoutOptions.Start
			};
			// Width and height share one resource key, which keeps the image square.
			legendImage.SetDynamicResource(VisualElement.WidthRequestProperty, "PlanViewerLegendImageSize");
			legendImage.SetDynamicResource(VisualElement.HeightRequestProperty, "PlanViewerLegendImageSize");
			// The converter turns the Key value into an image source.
			legendImage.SetBinding(CachedImage.SourceProperty, new Binding("Key", converter: new StreamProviderToImageSourceConverter()));
			groupLayout.Children.Add(legendImage);

			var itemsLayout = new StackLayout();
			// Binding to "." makes the binding context itself the items source, so it must be
			// enumerable as well as expose Key.
			itemsLayout.SetBinding(BindableLayout.ItemsSourceProperty, new Binding("."));
			itemsLayout.SetDynamicResource(StackLayout.SpacingProperty, "MediumSpacing");
			// Each entry gets a new view from CreateProcessTemplateLegendItemView.
			BindableLayout.SetItemTemplate(itemsLayout, new DataTemplate(CreateProcessTemplateLegendItemView));
			groupLayout.Children.Add(itemsLayout);

			return groupLayout;
		}
	}
}

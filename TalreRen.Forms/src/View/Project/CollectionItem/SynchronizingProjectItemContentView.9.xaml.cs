/*
 * Builds the visual tree for one item template in code: a grid bound to the Extra value of its
 * inherited context, showing a red title, a caption of extra info lines and a failure icon beside
 * them. LoadDataTemplate creates each element, and ProvideValue resolves static resources and the
 * font icon with the element's ancestor chain.
 */
using System;
using Xamarin.CommunityToolkit.Converters;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.Xaml.Internals;
using TalreRen.Toolkit.XF.Behaviors;
using TalreRen.Toolkit.XF.Resources.FontIcon;

namespace TalreRen.Forms.View.Project.CollectionItem
{
	public partial class SynchronizingProjectItemContentView : Xamarin.Forms.ContentView
	{
		private sealed partial class dn
		{
			internal sealed partial class ds
			{
				internal object LoadDataTemplate()
				{
					var grid = new Grid();
					var nameScope = new NameScope();
					// Every ProvideValue call below receives this same name scope.
					NameScope.SetNameScope(grid, nameScope);
					// With a Self source, the path reads the grid's own inherited BindingContext,
					// so child bindings such as Title resolve against its Extra member.
					grid.SetBinding(BindableObject.BindingContextProperty, new Binding("BindingContext.Extra", source: RelativeBindingSource.Self));
					grid.ColumnDefinitions = new ColumnDefinitionCollection
					{
						new ColumnDefinition { Width = GridLength.Star },
						new ColumnDefinition { Width = GridLength.Auto }
					};
					grid.VerticalOptions = LayoutOptions.End;

					var titleLabel = new Label();
					Grid.SetRow(titleLabel, 0);
					Grid.SetColumn(titleLabel, 0);
					titleLabel.SetBinding(Label.TextProperty, new Binding("Title"));
					titleLabel.TextColor = (Color)ProvideValue(new StaticResourceExtension { Key = "DarkRed" }, Label.TextColorProperty, nameScope, titleLabel, grid);
					grid.Children.Add(titleLabel);

					var extraInfoLabel = new Label();
					Grid.SetRow(extraInfoLabel, 1);
					Grid.SetColumn(extraInfoLabel, 0);
					extraInfoLabel.Style = (Style)ProvideValue(new StaticResourceExtension { Key = "CaptionLabelStyle" }, VisualElement.StyleProperty, nameScope, extraInfoLabel, grid);
					// The converter joins ExtraInfo items with newlines, so a two-entry list shows
					// as two caption lines.
					extraInfoLabel.SetBinding(Label.TextProperty, new Binding("ExtraInfo", converter: new ListToStringConverter { Separator = Environment.NewLine }));
					grid.Children.Add(extraInfoLabel);

					var failureImage = new Image();
					Grid.SetRow(failureImage, 0);
					Grid.SetColumn(failureImage, 1);
					// Spanning both rows keeps the icon beside both title and caption in the Auto
					// column.
					Grid.SetRowSpan(failureImage, 2);
					var failureIcon = new FontImageSource();
					failureIcon.Color = (Color)ProvideValue(new StaticResourceExtension { Key = "DarkRed" }, FontImageSource.ColorProperty, nameScope, failureIcon, failureImage, grid);
					failureIcon.SetValue(Apply.FontIconProperty, ProvideValue(new FontIconRegistryExtension { IconName = "SynchronizationStepFailure" }, Apply.FontIconProperty, nameScope, failureIcon, failureImage, grid));
					failureImage.Source = failureIcon;
					grid.Children.Add(failureImage);

					return grid;
				}

				private object ProvideValue(IMarkupExtension extension, object targetProperty, INameScope nameScope, params object[] targets)
				{
					// The chain puts the targets first, innermost element first, then
					// parentValues, so a lookup walks outward; for the failure icon it starts
					// icon, image, grid.
					var values = new object[targets.Length + parentValues.Length];
					Array.Copy(targets, 0, values, 0, targets.Length);
					Array.Copy(parentValues, 0, values, targets.Length, parentValues.Length);
					var valueTargetProvider = new SimpleValueTargetProvider(values, targetProperty, nameScope);
					var serviceProvider = new XamlServiceProvider();
					serviceProvider.Add(typeof(IProvideValueTarget), valueTargetProvider);
					serviceProvider.Add(typeof(IReferenceProvider), valueTargetProvider);
					return extension.ProvideValue(serviceProvider);
				}
			}
		}
	}
}

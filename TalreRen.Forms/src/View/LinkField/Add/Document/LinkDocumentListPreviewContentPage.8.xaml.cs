/*
 * Builds in code the row template for one user-enabled document action: a horizontal stack with
 * the action's name on the left and a switch on the right, hosted in a view typed to
 * UserEnabledDocumentActionViewModel. The switch only displays IsEnabled, and a behavior routes
 * toggles to SetIsEnabledCommand. Static resources are looked up in the parent values first, then
 * in the application's resources.
 */
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.CommunityToolkit.Converters;
using Presentation.ViewModel.LinkField.Add.Document;
using Presentation.ViewModel.LinkField.Add.Document.Action;
using TalreRen.Forms.View.Base;
using TalreRen.Toolkit.XF.Behaviors;

namespace TalreRen.Forms.View.LinkField.Add.Document
{
	public partial class LinkDocumentListPreviewContentPage : BaseWithBannerContentPage<LinkDocumentListPreviewViewModel>
	{
		private sealed partial class DocumentActionsTemplate
		{
			internal sealed partial class UserEnabledActionItemTemplate
			{
				internal object LoadDataTemplate()
				{
					var root = new BaseContentView<UserEnabledDocumentActionViewModel>();

					var stack = new StackLayout
					{
						Orientation = StackOrientation.Horizontal
					};
					// The margin is resolved while the template is built, so a missing key throws
					// rather than leaving a default margin.
					stack.Margin = (Thickness)FindStaticResource("MediumMarginLeftRight");

					var label = new Label
					{
						HorizontalOptions = LayoutOptions.StartAndExpand,
						VerticalOptions = LayoutOptions.Center
					};
					label.SetBinding(Label.TextProperty, new Binding("ActionName"));
					stack.Children.Add(label);

					var toggle = new Switch
					{
						HorizontalOptions = LayoutOptions.End,
						VerticalOptions = LayoutOptions.Center
					};
					// One-way so the switch shows IsEnabled; the command sets it.
					toggle.SetBinding(Switch.IsToggledProperty, new Binding("IsEnabled", BindingMode.OneWay));

					var behavior = new SwitchCommandBehavior();
					behavior.SetBinding(SwitchCommandBehavior.CommandProperty, new Binding("SetIsEnabledCommand"));
					// The parameter is the negation of the current state, so with IsEnabled true
					// the command receives false, which is the value the user is switching to.
					behavior.SetBinding(SwitchCommandBehavior.CommandParameterProperty, new Binding("IsEnabled", converter: new InvertedBoolConverter()));
					behavior.SetBinding(SwitchCommandBehavior.ExternalSwitchStateProperty, new Binding("IsEnabled"));
					toggle.Behaviors.Add(behavior);
					stack.Children.Add(toggle);

					root.Content = stack;
					return root;
				}

				/// <summary>
				/// Returns the first match found by walking parentValues in order, skipping entries
				/// that are not VisualElements. If none has the key, it tries Application.Current,
				/// and if that also fails it throws KeyNotFoundException.
				/// </summary>
				private object FindStaticResource(string key)
				{
					if (parentValues != null)
					{
						foreach (var parent in parentValues)
						{
							if (parent is VisualElement element && element.Resources != null && element.Resources.TryGetValue(key, out var value))
								return value;
						}
					}
					if (Application.Current != null && Application.Current.Resources != null && Application.Current.Resources.TryGetValue(key, out var appValue))
						return appValue;
					throw new KeyNotFoundException($"StaticResource not found for key {key}");
				}
			}

			internal sealed partial class DocumentActionsItemTemplate
			{
				internal object[] parentValues;
				internal LinkDocumentListPreviewContentPage root;

				public DocumentActionsItemTemplate()
				{
				}
			}
		}
	}
}

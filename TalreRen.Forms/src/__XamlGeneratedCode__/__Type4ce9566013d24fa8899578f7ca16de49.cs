/*
 * Builds a visual tree for a template: a shadowless Frame sized and colored from resources,
 * holding a Grid that wraps a ContentPresenter, plus a CheckedStates visual state group that swaps
 * border and background colors between Checked and Unchecked. Every resource value goes through
 * FindResource, which resolves a static resource key using the target property, the shared name
 * scope and the chain of objects from the target outward, followed by parentValues.
 */
using System.Reflection;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.Xaml.Internals;

namespace __XamlGeneratedCode__
{
    public partial class __Type4ce9566013d24fa8899578f7ca16de49 : ResourceDictionary
    {
        private sealed partial class y
        {
            /// <summary>
            /// Setter.Value is not a BindableProperty, so its reflected PropertyInfo serves as the
            /// target property when setter values are resolved.
            /// </summary>
            private static readonly PropertyInfo SetterValueProperty = typeof(Setter).GetProperty(nameof(Setter.Value));

            internal object LoadDataTemplate()
            {
                var frame = new Frame();
                var nameScope = new NameScope();
                // The name scope is attached before any lookup, so every FindResource call below
                // receives the same scope.
                NameScope.SetNameScope(frame, nameScope);

                frame.Padding = new Thickness(0d);
                frame.HasShadow = false;
                // The cast fails at run time if the resource under this key is not a double.
                frame.HeightRequest = (double)this.FindResource("RadioButtonFrameHeight", VisualElement.HeightRequestProperty, nameScope, frame);
                frame.HorizontalOptions = LayoutOptions.Start;
                frame.VerticalOptions = LayoutOptions.Start;
                frame.BorderColor = (Color)this.FindResource("MDSecondaryLightColor", Frame.BorderColorProperty, nameScope, frame);
                frame.WidthRequest = (double)this.FindResource("RadioButtonFrameWidth", VisualElement.WidthRequestProperty, nameScope, frame);

                var visualStateGroups = new VisualStateGroupList();
                var checkedStates = new VisualStateGroup { Name = "CheckedStates" };

                // The ancestor chain is passed innermost first: setter, state, group, group list,
                // then frame.
                void AddSetter(VisualState state, BindableProperty property, string resourceKey)
                {
                    var setter = new Setter { Property = property };
                    setter.Value = this.FindResource(resourceKey, SetterValueProperty, nameScope, setter, state, checkedStates, visualStateGroups, frame);
                    state.Setters.Add(setter);
                }

                var checkedState = new VisualState { Name = "Checked" };
                AddSetter(checkedState, Frame.BorderColorProperty, "MDPrimaryDarkColor");
                AddSetter(checkedState, VisualElement.BackgroundColorProperty, "MDPrimaryLightColor");
                checkedStates.States.Add(checkedState);

                var uncheckedState = new VisualState { Name = "Unchecked" };
                // Unchecked restores the same border color key the frame starts with.
                AddSetter(uncheckedState, Frame.BorderColorProperty, "MDSecondaryLightColor");
                AddSetter(uncheckedState, VisualElement.BackgroundColorProperty, "MDSurfaceColor");
                checkedStates.States.Add(uncheckedState);

                visualStateGroups.Add(checkedStates);
                frame.SetValue(VisualStateManager.VisualStateGroupsProperty, visualStateGroups);

                var grid = new Grid { Margin = new Thickness(4d) };
                // The ancestor chain here is the grid followed by the frame, which matches where
                // the grid sits in the tree.
                grid.WidthRequest = (double)this.FindResource("RadioButtonFrameWidth", VisualElement.WidthRequestProperty, nameScope, grid, frame);
                grid.Children.Add(new ContentPresenter());

                frame.Content = grid;
                return frame;
            }

            private object FindResource(string key, object targetProperty, INameScope nameScope, params object[] targetAndAncestors)
            {
                // The target and its ancestors come first, then parentValues; for example, 2
                // passed objects and 3 parent values give a 5-slot array with the parent values at
                // indices 2 to 4.
                var objectAndParents = new object[targetAndAncestors.Length + parentValues.Length];
                targetAndAncestors.CopyTo(objectAndParents, 0);
                parentValues.CopyTo(objectAndParents, targetAndAncestors.Length);

                var valueTargetProvider = new SimpleValueTargetProvider(objectAndParents, targetProperty, nameScope);
                var serviceProvider = new XamlServiceProvider();
                // One provider answers both service types, so the extension sees the same target
                // object chain for either one.
                serviceProvider.Add(typeof(IProvideValueTarget), valueTargetProvider);
                serviceProvider.Add(typeof(IReferenceProvider), valueTargetProvider);

                return new StaticResourceExtension { Key = key }.ProvideValue(serviceProvider);
            }
        }
    }
}

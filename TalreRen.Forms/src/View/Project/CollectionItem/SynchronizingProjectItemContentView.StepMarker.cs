/*
 * Builds, in code, the visual for one step marker: a grid holding an ellipse with an icon label on
 * top. Both children carry data triggers bound to the bound item's StepStatus, so their colours
 * change with that status. The marker's size comes from the "StepMarkerSize" resource, looked up
 * first among the elements in parentValues and then in the application's resources.
 */
using System;

using TalreRen.Forms.Converters;
using TalreRen.Toolkit.XF.Behaviors;
using TalreRen.Toolkit.XF.Controls;
using TalreRen.Toolkit.XF.Effects;

using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Shapes;

namespace TalreRen.Forms.View.Project.CollectionItem
{
    public partial class SynchronizingProjectItemContentView : ContentView
    {
        private sealed partial class StepMarkerTemplate
        {
            /// <summary>
            /// Returns a new grid on each call, so every item gets its own ellipse, label and
            /// trigger set.
            /// </summary>
            internal object LoadDataTemplate()
            {
                var grid = new Grid();
                grid.SetBinding(BindableObject.BindingContextProperty, new Binding("BindingContext", source: RelativeBindingSource.Self));
                // The key must resolve to a boxed double. A missing key yields null, and this
                // unboxing cast then throws.
                grid.WidthRequest = (double)FindStaticResource("StepMarkerSize");
                grid.HeightRequest = (double)FindStaticResource("StepMarkerSize");

                var marker = new Ellipse();
                // At most one of these triggers applies at a time, since each matches a single
                // status value. A status with no trigger here leaves the ellipse's default stroke
                // and fill. DynamicResource values follow later changes to those resource keys.
                marker.Triggers.Add(CreateStepStatusTrigger(typeof(Ellipse), StepStatus.Success,
                    new Setter { Property = Shape.StrokeProperty, Value = new DynamicResource("MDSecondaryColor") },
                    new Setter { Property = Shape.FillProperty, Value = new SolidColorBrush(Color.Transparent) }));
                marker.Triggers.Add(CreateStepStatusTrigger(typeof(Ellipse), StepStatus.Cancelled,
                    new Setter { Property = Shape.StrokeProperty, Value = new DynamicResource("MDSecondaryColor") },
                    new Setter { Property = Shape.FillProperty, Value = new DynamicResource("MDSecondaryLightColor") }));
                marker.Triggers.Add(CreateStepStatusTrigger(typeof(Ellipse), StepStatus.Queued,
                    new Setter { Property = Shape.StrokeProperty, Value = new DynamicResource("LightGreen") },
                    new Setter { Property = Shape.FillProperty, Value = new DynamicResource("DarkGreen") }));
                marker.Triggers.Add(CreateStepStatusTrigger(typeof(Ellipse), StepStatus.Failed,
                    new Setter { Property = Shape.StrokeProperty, Value = new DynamicResource("LightRed") },
                    new Setter { Property = Shape.FillProperty, Value = new DynamicResource("DarkRed") }));
                grid.Children.Add(marker);

                var icon = new Label();
                // The label's font icon comes from Extra.Icon on the binding context, passed
                // through the converter.
                icon.SetBinding(Apply.FontIconProperty, new Binding("Extra.Icon", converter: new IFontBasedIconToFontIconConverter()));
                icon.SetValue(AutoSizeTextEffect.AutoSizeTextProperty, true);
                // Android gets a 4-unit inset on every side; other platforms get none.
                icon.Margin = Device.RuntimePlatform == Device.Android ? new Thickness(4) : new Thickness(0);
                icon.VerticalOptions = LayoutOptions.FillAndExpand;
                icon.HorizontalOptions = LayoutOptions.FillAndExpand;
                icon.VerticalTextAlignment = TextAlignment.Center;
                icon.HorizontalTextAlignment = TextAlignment.Center;
                // These label triggers use the same four statuses as the ellipse, so each icon
                // colour pairs with the fill beneath it.
                icon.Triggers.Add(CreateStepStatusTrigger(typeof(Label), StepStatus.Success,
                    new Setter { Property = Label.TextColorProperty, Value = new DynamicResource("MDSecondaryColor") }));
                icon.Triggers.Add(CreateStepStatusTrigger(typeof(Label), StepStatus.Cancelled,
                    new Setter { Property = Label.TextColorProperty, Value = new DynamicResource("MDOnSecondaryColor") }));
                icon.Triggers.Add(CreateStepStatusTrigger(typeof(Label), StepStatus.Queued,
                    new Setter { Property = Label.TextColorProperty, Value = Color.White }));
                icon.Triggers.Add(CreateStepStatusTrigger(typeof(Label), StepStatus.Failed,
                    new Setter { Property = Label.TextColorProperty, Value = Color.White }));
                grid.Children.Add(icon);

                return grid;
            }

            /// <summary>
            /// The returned trigger fires when the StepStatus binding equals status and applies the
            /// setters in the order given. With no setters it still matches but changes nothing.
            /// </summary>
            private static DataTrigger CreateStepStatusTrigger(Type targetType, StepStatus status, params Setter[] setters)
            {
                var trigger = new DataTrigger(targetType)
                {
                    Binding = new Binding("StepStatus"),
                    Value = status
                };
                foreach (var setter in setters)
                {
                    trigger.Setters.Add(setter);
                }
                return trigger;
            }

            private object FindStaticResource(string key)
            {
                // The first element in parentValues whose resources contain the key wins, so
                // earlier entries shadow later ones.
                foreach (var parent in parentValues)
                {
                    if (parent is VisualElement element && element.Resources != null && element.Resources.TryGetValue(key, out var value))
                    {
                        return value;
                    }
                }
                // Returns null when no application is running or the key is absent.
                return Application.Current?.Resources.Get(key);
            }
        }
    }
}

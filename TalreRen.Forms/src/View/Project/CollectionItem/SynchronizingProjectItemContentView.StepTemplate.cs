/*
 * Builds the data template for one synchronization step: a two-column grid with the step's title
 * and its extra-info lines stacked on the left and a status icon spanning both rows on the right.
 * The grid swaps its binding context to the bound item's Extra object, so the child bindings
 * resolve against the step's properties. The icon is resolved in code by calling the font-icon
 * markup extension just as XAML would.
 */
using System;
using Presentation.ViewModel.Project;
using TalreRen.Toolkit.XF.Behaviors;
using TalreRen.Toolkit.XF.Resources.FontIcon;
using Xamarin.CommunityToolkit.Converters;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.Xaml.Internals;

namespace TalreRen.Forms.View.Project.CollectionItem;

public partial class SynchronizingProjectItemContentView : ContentView
{
    private DataTemplate CreateSynchronizationStepTemplate()
    {
        // The factory lambda runs once per displayed item, so each item gets its own grid, labels
        // and icon.
        return new DataTemplate(() =>
        {
            var grid = new Grid
            {
                VerticalOptions = LayoutOptions.End,
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Auto }
                }
            };
            // Self-relative binding replaces the grid's context with its own incoming context's
            // Extra value; the child bindings below are relative to that object.
            grid.SetBinding(BindingContextProperty, new Binding("BindingContext.Extra", source: RelativeBindingSource.Self));

            var titleLabel = new Label
            {
                TextColor = (Color)FindStaticResource("DarkGreen")
            };
            Grid.SetRow(titleLabel, 0);
            Grid.SetColumn(titleLabel, 0);
            titleLabel.SetBinding(Label.TextProperty, nameof(ProjectSynchronizationStepViewModel.Title));
            grid.Children.Add(titleLabel);

            var extraInfoLabel = new Label
            {
                Style = (Style)FindStaticResource("CaptionLabelStyle")
            };
            Grid.SetRow(extraInfoLabel, 1);
            Grid.SetColumn(extraInfoLabel, 0);
            // The converter joins the ExtraInfo entries with newlines, so each entry shows on its
            // own line.
            extraInfoLabel.SetBinding(Label.TextProperty, new Binding(
                nameof(ProjectSynchronizationStepViewModel.ExtraInfo),
                converter: new ListToStringConverter { Separator = Environment.NewLine }));
            grid.Children.Add(extraInfoLabel);

            var icon = new FontImageSource
            {
                Color = (Color)FindStaticResource("DarkGreen")
            };
            var image = new Image();
            Grid.SetRow(image, 0);
            Grid.SetColumn(image, 1);
            Grid.SetRowSpan(image, 2);

            var iconProvider = new XamlServiceProvider();
            // The object array is the target followed by its parents up to this view, letting the
            // extension look up the chain as it would when called from XAML.
            iconProvider.Add(typeof(IProvideValueTarget), new SimpleValueTargetProvider(new object[] { icon, image, grid, this }, Apply.FontIconProperty, null));
            var fontIcon = new FontIconRegistryExtension { IconName = "SynchronizationStepSuccess" };
            icon.SetValue(Apply.FontIconProperty, ((IMarkupExtension)fontIcon).ProvideValue(iconProvider));

            image.Source = icon;
            grid.Children.Add(image);

            return grid;
        });
    }
}

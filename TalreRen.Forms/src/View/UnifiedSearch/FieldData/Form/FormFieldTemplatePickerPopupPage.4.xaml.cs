/*
 * Builds, on demand, the view shown for one form template entry in the picker's list: a
 * transparent content view holding a card frame, inside which a two-column grid places an icon
 * beside a date line and a message line. Background, icon and text colours follow the item's
 * IsSelected through converters, while a tap runs the page view model's select command with the
 * item as its parameter. Resources and the page reference are looked up by walking the elements in
 * parentValues, falling back to application resources for styles and converters.
 */
using System.Collections.Generic;
using System.Linq;
using Presentation.ViewModel.UnifiedSearch.Filter.FieldData.Form;
using TalreRen.Forms.View.Base;
using TalreRen.Toolkit.XF.Behaviors;
using TalreRen.Toolkit.XF.Controls;
using TalreRen.Toolkit.XF.Resources.FontIcon;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace TalreRen.Forms.View.UnifiedSearch.FieldData.Form
{
    public partial class FormFieldTemplatePickerPopupPage : BasePopupPage<FormFieldTemplatePickerViewModel>
    {
        private sealed partial class cc
        {
            /// <summary>
            /// Each call creates a fresh, unshared tree; bindings given no explicit source resolve
            /// against the item's BindingContext, so Date, Message and IsSelected are read from the
            /// list item.
            /// </summary>
            internal object LoadDataTemplate()
            {
                var view = new BaseContentView<FormTemplateViewModel>();
                view.BackgroundColor = Color.Transparent;

                var frame = new MaterialFrame();
                frame.Style = (Style)FindResource("CollectionItemCardViewMaterialFrameStyle");
                frame.SetBinding(VisualElement.BackgroundColorProperty,
                    new Binding("IsSelected", converter: (IValueConverter)FindResource("SelectedFormTemplateBackgroundColorConverter")));

                var tapGesture = new TapGestureRecognizer();
                // The source is the page element found by name, so the path resolves against the
                // page's ViewModel rather than the list item.
                tapGesture.SetBinding(TapGestureRecognizer.CommandProperty,
                    new Binding("ViewModel.SelectFormTemplateCommand", source: FindReference("This_FormFieldTemplatePickerPopupPage")));
                // The "." path passes the bound item itself, letting the command know which
                // template was tapped.
                tapGesture.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
                frame.GestureRecognizers.Add(tapGesture);

                var grid = new Grid();
                grid.RowSpacing = 0d;
                // An Auto column sized to the icon and a Star column that takes the remaining
                // width for the two text rows.
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

                var icon = new Image();
                Grid.SetRow(icon, 0);
                Grid.SetColumn(icon, 0);
                // Spanning both Auto rows with Center alignment keeps the icon vertically centred
                // against the date and message lines together.
                Grid.SetRowSpan(icon, 2);
                icon.VerticalOptions = LayoutOptions.Center;
                // The resource must be stored as a boxed double; unboxing any other type throws
                // InvalidCastException.
                icon.HeightRequest = (double)FindResource("NormalBodyFontIconSize");
                icon.WidthRequest = (double)FindResource("NormalBodyFontIconSize");

                var iconSource = new FontImageSource();
                iconSource.SetValue(Apply.StyleProperty, FindResource("NormalBodyFontImageSourceStyle"));
                iconSource.SetBinding(FontImageSource.ColorProperty,
                    new Binding("IsSelected", converter: (IValueConverter)FindResource("SelectedFormTemplateForegroundColorConverter")));
                var iconRegistry = new FontIconRegistryExtension { IconName = "FieldTemplateRevision" };
                // The markup extension is called with no service provider to obtain the icon value
                // for the named entry.
                iconSource.SetValue(Apply.FontIconProperty, ((IMarkupExtension)iconRegistry).ProvideValue(null));
                icon.Source = iconSource;
                grid.Children.Add(icon);

                var dateLabel = new Label();
                Grid.SetRow(dateLabel, 0);
                Grid.SetColumn(dateLabel, 1);
                dateLabel.SetBinding(Label.TextColorProperty,
                    new Binding("IsSelected", converter: (IValueConverter)FindResource("SelectedFormTemplateForegroundColorConverter")));
                dateLabel.SetBinding(Label.TextProperty, new Binding("Date"));
                grid.Children.Add(dateLabel);

                var messageLabel = new Label();
                Grid.SetRow(messageLabel, 1);
                Grid.SetColumn(messageLabel, 1);
                messageLabel.Style = (Style)FindResource("CaptionLabelStyle");
                messageLabel.SetBinding(Label.TextColorProperty,
                    new Binding("IsSelected", converter: (IValueConverter)FindResource("SelectedFormTemplateForegroundColorConverter")));
                messageLabel.SetBinding(Label.TextProperty, new Binding("Message"));
                grid.Children.Add(messageLabel);

                frame.Content = grid;
                view.Content = frame;
                return view;
            }

            /// <summary>
            /// Returns the first match in parentValues order, so a key defined on an earlier
            /// element shadows the same key further along and in the application dictionary; an
            /// unknown key throws, failing the whole template build.
            /// </summary>
            private object FindResource(string key)
            {
                foreach (var element in parentValues.OfType<VisualElement>())
                {
                    // Elements with no resource dictionary are skipped rather than ending the
                    // search.
                    if (element.Resources != null && element.Resources.TryGetValue(key, out var value))
                        return value;
                }

                var application = global::Xamarin.Forms.Application.Current;
                if (application?.Resources != null && application.Resources.TryGetValue(key, out var applicationValue))
                    return applicationValue;

                throw new KeyNotFoundException($"StaticResource not found for key {key}");
            }

            /// <summary>
            /// Checks each bindable's name scope in parentValues order and returns the first
            /// element registered under the name, or null when none has it.
            /// </summary>
            private object FindReference(string name)
            {
                foreach (var bindable in parentValues.OfType<BindableObject>())
                {
                    var nameScope = NameScope.GetNameScope(bindable);
                    var target = nameScope?.FindByName(name);
                    if (target != null)
                        return target;
                }

                return null;
            }
        }
    }
}

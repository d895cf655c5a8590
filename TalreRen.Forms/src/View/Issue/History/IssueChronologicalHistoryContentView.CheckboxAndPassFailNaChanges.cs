/*
 * Builds the item templates for checkbox and pass/fail/N-A field changes in the issue history
 * view; each template stacks a bold field-name label above the matching control. Both templates
 * use CreateFieldNameLabel, which calls TryFindStaticResource for an optional line limit.
 */
using System.Reactive.Disposables;
using ReactiveUI;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Presentation;
using Presentation.ViewModel;
using Presentation.ViewModel.Issue.History;
using System.Reactive;
using TalreRen.Forms.View.Base;
using TalreRen.Forms.Converters;
using TalreRen.Toolkit.XF.Controls;
using Presentation.ViewModel.Common;

namespace TalreRen.Forms.View.Issue.History
{
    public partial class IssueChronologicalHistoryContentView
        : BaseContentView<IssueChronologicalHistoryViewModel>
    {
        private DataTemplate CreateCheckboxValueFieldChangeTemplate()
        {
            // The factory runs once per displayed item, so each row gets its own label and
            // checkbox, bound by path to that item's BindingContext.
            return new DataTemplate(() =>
            {
                var layout = new StackLayout();

                var label = CreateFieldNameLabel();
                layout.Children.Add(label);

                var checkbox = new CheckboxView();
                checkbox.SetBinding(CheckboxView.IsCheckedProperty, "IsChecked");
                layout.Children.Add(checkbox);

                return layout;
            });
        }

        private DataTemplate CreatePassFailNaValueFieldChangeTemplate()
        {
            return new DataTemplate(() =>
            {
                var layout = new StackLayout();

                var label = CreateFieldNameLabel();
                layout.Children.Add(label);

                var checkbox = new PassFailNACheckboxView();
                // The cast lets the markup-extension converter be used from code; ProvideValue
                // gets null, so the converter must not need a service provider.
                var converter = ((IMarkupExtension<IValueConverter>)new PassFailNaConverter()).ProvideValue(null);
                checkbox.SetBinding(PassFailNACheckboxView.ValueProperty, new Binding("Value", converter: converter));
                layout.Children.Add(checkbox);

                return layout;
            });
        }

        private Label CreateFieldNameLabel()
        {
            var label = new Label
            {
                FontAttributes = FontAttributes.Bold,
                VerticalOptions = LayoutOptions.Center,
                LineBreakMode = LineBreakMode.WordWrap
            };

            // If the key is missing, MaxLines keeps its default; if found, the cast throws unless
            // the value is an int.
            if (TryFindStaticResource("LabelUnlimitedLineCount", out var maxLines))
            {
                label.MaxLines = (int)maxLines;
            }

            label.SetBinding(Label.TextProperty, "FieldTemplateProperty");
            return label;
        }

        private bool TryFindStaticResource(string key, out object value)
        {
            // Starts at this view, not the template row; the nearest ancestor's dictionary wins,
            // then application resources.
            Element element = this;
            while (element != null)
            {
                if (element is VisualElement visualElement
                    && visualElement.Resources != null
                    && visualElement.Resources.TryGetValue(key, out value))
                {
                    return true;
                }

                element = element.Parent;
            }

            if (Application.Current?.Resources != null
                && Application.Current.Resources.TryGetValue(key, out value))
            {
                return true;
            }

            // The out parameter must be assigned on every path, including the not-found case.
            value = null;
            return false;
        }
    }
}

/*
 * Builds the visual tree for one pass/fail/N-A field in the auto-fill issue editor. A wrapper view
 * receives the field's Behavior and IsEditable values, and gets its switch and editability
 * commands from two converters applied to Behavior. A checkbox view shows the converted Value and
 * a label, and is placed inside the wrapper. The whole tree is returned inside a content view
 * typed to the pass/fail/N-A field view model.
 */
using Presentation.ViewModel.Issue.AddEdit.AutoFill;
using Presentation.ViewModel.Issue.AddEdit.AutoFill.Field;
using TalreRen.Forms.Controls.Field;
using TalreRen.Forms.Converters;
using TalreRen.Forms.View.Base;
using TalreRen.Toolkit.XF.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalreRen.Forms.View.Issue.AddEdit.AutoFill
{
    public partial class IssueAutoFillEditorContentPage
    : BaseContentPage<IssueAutoFillEditorViewModel>
    {

        private sealed partial class PassFailNaFieldTemplate
        {
            internal object LoadDataTemplate()
            {
                // The wrapper is the root of the field's tree. Every binding without an explicit
                // source resolves against the field view model that is inherited as its
                // BindingContext.
                var fieldEditorWrapper = new AutoFillFieldEditorWrapperContentView();
                fieldEditorWrapper.SetBinding(
                    AutoFillBehaviorKeepOriginalValueBehavior.AutoFillBehaviorProperty,
                    new Binding(nameof(IssueAutoFillPassFailNaFieldViewModel.Behavior))
                );
                // The same Behavior value feeds three bindings. This one and the next each pass it
                // through a separate converter to produce one command.
                fieldEditorWrapper.SetBinding(
                    AutoFillFieldEditorWrapperContentView.SwitchValueCommandProperty,
                    new Binding(
                        nameof(IssueAutoFillPassFailNaFieldViewModel.Behavior),
                        converter: new AutoFillBehaviorSwitchValueCommandConverter()
                    )
                );
                fieldEditorWrapper.SetBinding(
                    AutoFillFieldEditorWrapperContentView.CheckFieldEditabilityCommandProperty,
                    new Binding(
                        nameof(IssueAutoFillPassFailNaFieldViewModel.Behavior),
                        converter: new AutoFillBehaviorCheckFieldEditabilityCommandConverter()
                    )
                );
                fieldEditorWrapper.SetBinding(
                    VisualElement.IsEnabledProperty,
                    new Binding(nameof(IssueAutoFillPassFailNaFieldViewModel.IsEditable))
                );

                var checkboxView = new PassFailNACheckboxView
                {
                    VerticalOptions = LayoutOptions.Center,
                    Margin = (Thickness)Application.Current.Resources.Get("SmallMarginLeftRight"),
                };
                // Takes its BindingContext from the nearest AutoFillFieldEditorWrapperContentView
                // ancestor, so the Value and Text bindings below resolve against the same view
                // model as the wrapper.
                checkboxView.SetBinding(
                    BindableObject.BindingContextProperty,
                    new Binding(
                        nameof(BindableObject.BindingContext),
                        source: new RelativeBindingSource(
                            RelativeBindingSourceMode.FindAncestor,
                            typeof(AutoFillFieldEditorWrapperContentView)
                        )
                    )
                );
                checkboxView.SetBinding(
                    PassFailNACheckboxView.ValueProperty,
                    new Binding(
                        nameof(IssueAutoFillPassFailNaFieldViewModel.Value),
                        converter: new PassFailNaConverter()
                    )
                );
                // Set directly rather than bound, so the checkbox stays disabled even when the
                // wrapper's IsEnabled binding is true.
                checkboxView.IsEnabled = false;
                // Produces the field label, a space, and then whatever IsMandatoryConverter
                // returns for IsMandatory.
                checkboxView.SetBinding(
                    BaseCheckboxView.TextProperty,
                    new MultiBinding
                    {
                        StringFormat = "{0} {1}",
                        Bindings = {
                            new Binding("FieldLabel"),
                            new Binding(
                                "IsMandatory",
                                converter: (IValueConverter)Application.Current.Resources.Get("IsMandatoryConverter")
                            ),
                        },
                    }
                );

                // Set as a fixed value rather than bound, so this checkbox instance is the
                // wrapper's field content.
                fieldEditorWrapper.SetValue(
                    AutoFillFieldEditorWrapperContentView.FieldContentViewProperty,
                    checkboxView
                );

                return new BaseContentView<IssueAutoFillPassFailNaFieldViewModel>
                {
                    Content = fieldEditorWrapper,
                };
            }
        }

    }


}

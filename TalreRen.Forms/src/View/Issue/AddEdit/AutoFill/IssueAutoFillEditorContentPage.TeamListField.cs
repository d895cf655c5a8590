/*
 * Builds, in code, the view for a team-list auto-fill field: a content view holding a wrapper
 * bound to the field view model's Behavior and IsEditable, which hosts a read-only single-line
 * text editor. The editor takes its binding context from the nearest wrapper ancestor, so its
 * Value, FieldLabel and IsMandatory bindings resolve against the wrapper's context. Converters
 * come from markup extensions through ProvideConverter, which builds a XAML service provider
 * giving each extension its binding, target, root and parent objects.
 */
using System;
using System.Reflection;
using Presentation.ViewModel.Issue.AddEdit.AutoFill.Field;
using TalreRen.Forms.Controls.Field;
using TalreRen.Forms.View.Base;
using TalreRen.Toolkit.XF.Controls.Field;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.Xaml.Internals;
using ViewModel = Presentation.ViewModel.Issue.AddEdit.AutoFill.IssueAutoFillEditorViewModel;

namespace TalreRen.Forms.View.Issue.AddEdit.AutoFill {
    public partial class IssueAutoFillEditorContentPage : BaseContentPage<ViewModel> {
        private sealed partial class TeamListFieldTemplate {
            internal object LoadDataTemplate() {
                var nameScope = new NameScope();
                var contentView = new BaseContentView<IssueAutoFillTeamListFieldViewModel>();
                // The name scope is attached to the root before any converter is provided, and the
                // same scope is passed to every ProvideConverter call.
                NameScope.SetNameScope(contentView, nameScope);

                var wrapper = new AutoFillFieldEditorWrapperContentView();

                wrapper.SetBinding(AutoFillBehaviorKeepOriginalValueBehavior.AutoFillBehaviorProperty, new Binding("Behavior"));

                var switchValueBinding = new Binding("Behavior");
                // The converter extension turns the Behavior value into the command the wrapper
                // uses to switch the value; the next binding does the same for the editability
                // check.
                switchValueBinding.Converter = ProvideConverter(new AutoFillBehaviorSwitchValueCommandConverter(),
                    switchValueBinding, wrapper, contentView, nameScope);
                wrapper.SetBinding(AutoFillFieldEditorWrapperContentView.SwitchValueCommandProperty, switchValueBinding);

                var checkFieldEditabilityBinding = new Binding("Behavior");
                checkFieldEditabilityBinding.Converter = ProvideConverter(new AutoFillBehaviorCheckFieldEditabilityCommandConverter(),
                    checkFieldEditabilityBinding, wrapper, contentView, nameScope);
                wrapper.SetBinding(AutoFillFieldEditorWrapperContentView.CheckFieldEditabilityCommandProperty, checkFieldEditabilityBinding);

                wrapper.SetBinding(VisualElement.IsEnabledProperty, new Binding("IsEditable"));

                var fieldEditor = new SingleLineTextBasedFieldEditorContentView();
                // A FindAncestor relative source is used so the editor shares the wrapper's
                // binding context instead of inheriting it.
                fieldEditor.SetBinding(BindableObject.BindingContextProperty,
                    new Binding("BindingContext",
                        source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestor,
                            typeof(AutoFillFieldEditorWrapperContentView))));
                fieldEditor.SetBinding(BaseTextBasedFieldEditorContentView.ReadOnlyTextProperty, new Binding("Value"));
                fieldEditor.SetBinding(BaseTextBasedFieldEditorContentView.FieldLabelProperty, new Binding("FieldLabel"));
                fieldEditor.SetBinding(BaseTextBasedFieldEditorContentView.IsMandatoryProperty, new Binding("IsMandatory"));
                // Set directly rather than bound, so the editor is read-only in every case and
                // only shows Value.
                fieldEditor.SetValue(BaseTextBasedFieldEditorContentView.IsReadOnlyProperty, true);

                wrapper.SetValue(AutoFillFieldEditorWrapperContentView.FieldContentViewProperty, fieldEditor);
                contentView.Content = wrapper;

                return contentView;
            }

            private IValueConverter ProvideConverter(IMarkupExtension<IValueConverter> converterExtension, object binding,
                object target, object root, INameScope nameScope) {
                // The array holds binding, target and root at indexes 0 to 2, then parentValues
                // from index 3. With two parent values, the length is 5.
                var parentCount = parentValues.Length;
                var objectAndParents = new object[parentCount + 3];
                Array.Copy(parentValues, 0, objectAndParents, 3, parentCount);
                objectAndParents[0] = binding;
                objectAndParents[1] = target;
                objectAndParents[2] = root;

                // The target property reported to the extension is BindingExtension.Converter.
                var valueTargetProvider = new SimpleValueTargetProvider(objectAndParents,
                    typeof(BindingExtension).GetRuntimeProperty(nameof(BindingExtension.Converter)), nameScope);

                var serviceProvider = new XamlServiceProvider();
                // The same provider object answers both the value-target and reference-provider
                // requests.
                serviceProvider.Add(typeof(IProvideValueTarget), valueTargetProvider);
                serviceProvider.Add(typeof(IReferenceProvider), valueTargetProvider);

                return converterExtension.ProvideValue(serviceProvider);
            }
        }
    }
}

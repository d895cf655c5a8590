/*
 * Builds, in code, the data template for a read-only multi-line auto-filled text field in the
 * inline autofill editor. Each template instance creates a typed base content view with its own
 * name scope, puts a wrapper view inside it, and sets a multi-line text editor as the wrapper's
 * field content. The wrapper gets its editability command from the Behavior property through a
 * converter. The editor shows Value, FieldLabel and IsMandatory from the wrapper's binding
 * context.
 */
using Xamarin.Forms.Xaml;
using Xamarin.Forms;
using System;
using System.Collections.Immutable;
using System.Reactive;
using System.Reflection;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml.Internals;
using Presentation.ViewModel;
using Common;
using Common.Contract;
using Presentation.ViewModel.Common;
using Presentation.ViewModel.FormViewer.AutoFill.Control.InlineEditor;
using Presentation.ViewModel.FormViewer.AutoFill.Field;
using TalreRen.Forms.Controls.Field;
using TalreRen.Toolkit.XF.Controls.Field;

namespace TalreRen.Forms.View.FormViewer.AutoFill.Control.InlineEditor
{
    /// <summary>
    /// View : Represents an Inline Autofill Editor.
    /// </summary>
    public partial class InlineFormAutoFillEditorControlContentView : TalreRen.Forms.View.Base.BaseContentView<Presentation.ViewModel.FormViewer.AutoFill.Control.InlineEditor.InlineFormAutoFillEditorControlViewModel> 
    {
        /// <summary>
        /// Template for a read-only auto-filled text field.
        /// </summary>
        private static DataTemplate CreateReadOnlyTextFieldTemplate()
        {
            // The factory runs once per templated item, so each item gets its own view tree and
            // name scope.
            return new DataTemplate(() =>
            {
                var root = new TalreRen.Forms.View.Base.BaseContentView<FormAutoFillReadOnlyTextFieldViewModel>();
                var nameScope = new NameScope();
                NameScope.SetNameScope(root, nameScope);

                var wrapper = new AutoFillFieldEditorWrapperContentView();
                wrapper.SetValue(AutoFillFieldEditorWrapperContentView.KeepOriginalValueProperty, true);

                var behaviorBinding = new Binding("Behavior");
                var serviceProvider = new XamlServiceProvider();
                // The provider names the binding, the wrapper and the root as parent objects and
                // Binding.Converter as the target property, giving ProvideValue the same context
                // XAML would pass it.
                serviceProvider.Add(
                    typeof(IProvideValueTarget),
                    new SimpleValueTargetProvider(
                        new object[] { behaviorBinding, wrapper, root },
                        typeof(Binding).GetRuntimeProperty("Converter"),
                        nameScope));
                // The converter is assigned before the binding is applied to the wrapper, since a
                // Xamarin.Forms binding cannot be changed once applied.
                behaviorBinding.Converter = ((IMarkupExtension<IValueConverter>)new AutoFillBehaviorCheckFieldEditabilityCommandConverter()).ProvideValue(serviceProvider);
                wrapper.SetBinding(AutoFillFieldEditorWrapperContentView.CheckFieldEditabilityCommandProperty, behaviorBinding);
                wrapper.SetValue(AutoFillFieldEditorWrapperContentView.IsReadOnlyProperty, true);

                var editor = new MultiLineTextBasedFieldEditorContentView();
                // The editor takes the BindingContext of the nearest ancestor of wrapper type, so
                // the relative bindings below resolve against the wrapper's context.
                editor.SetBinding(
                    BindableObject.BindingContextProperty,
                    new Binding("BindingContext", source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestor, typeof(AutoFillFieldEditorWrapperContentView))));
                editor.SetBinding(BaseTextBasedFieldEditorContentView.ReadOnlyTextProperty, new Binding("Value"));
                editor.SetBinding(BaseTextBasedFieldEditorContentView.FieldLabelProperty, new Binding("FieldLabel"));
                editor.SetBinding(BaseTextBasedFieldEditorContentView.IsMandatoryProperty, new Binding("IsMandatory"));
                editor.SetValue(BaseTextBasedFieldEditorContentView.IsReadOnlyProperty, true);
                // Disabling the editor as well as marking it read-only keeps it from taking input.
                editor.SetValue(VisualElement.IsEnabledProperty, false);

                wrapper.SetValue(AutoFillFieldEditorWrapperContentView.FieldContentViewProperty, editor);
                root.SetValue(ContentView.ContentProperty, wrapper);
                return root;
            });
        }
    }
}

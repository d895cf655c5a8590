/*
 * Builds the item template for list fields: each time the template is instantiated it creates a
 * read-only multi-line text editor, wraps it in an auto-fill wrapper and hosts that in a content
 * view typed for the list field view model. The wrapper takes its bindings from the binding
 * context the host view receives. The editor's context is borrowed from its nearest wrapper
 * ancestor.
 */
using System.Runtime.CompilerServices;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.Xaml.Diagnostics;
using Xamarin.Forms.Xaml.Internals;
using Xamarin.Forms.Internals;
using ReactiveUI;
using DynamicData;
using DynamicData.Binding;
using System.Reactive;
using System.Reactive.Linq;
using System.Reactive.Disposables;
using Presentation.UI.Generic;
using Presentation.UI.Generic.Contract;
using Presentation.ViewModel;
using Presentation.ViewModel.FormViewer.AutoFill;
using Presentation.ViewModel.FormViewer.AutoFill.Field;
using Presentation.ViewModel.FormViewer.AutoFill.Control.InlineEditor;
using TalreRen.Toolkit.XF.Controls.Field;
using TalreRen.Toolkit.XF.Core;
using TalreRen.Forms.View.Base;
using TalreRen.Forms.Controls.Field;
using TalreRen.Forms.Converters;
using Rg.Plugins.Popup.Services;

namespace TalreRen.Forms.View.FormViewer.AutoFill.Control.InlineEditor
{
	public partial class InlineFormAutoFillEditorControlContentView: BaseContentView<InlineFormAutoFillEditorControlViewModel>
	{
		private DataTemplate CreateListFieldEditorTemplate()
		{
			return new DataTemplate(() =>
			{
				var fieldEditor = new MultiLineTextBasedFieldEditorContentView();
				// Finding the wrapper as an ancestor points the editor at the wrapper's context,
				// so Value, FieldLabel and IsMandatory below resolve against the field item.
				fieldEditor.SetBinding(BindableObject.BindingContextProperty, new Binding(
					"BindingContext",
					source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestor, typeof(AutoFillFieldEditorWrapperContentView))));
				fieldEditor.SetBinding(BaseTextBasedFieldEditorContentView.ReadOnlyTextProperty, "Value");
				fieldEditor.SetBinding(BaseTextBasedFieldEditorContentView.FieldLabelProperty, "FieldLabel");
				fieldEditor.SetBinding(BaseTextBasedFieldEditorContentView.IsMandatoryProperty, "IsMandatory");
				// Fixed to read-only, so the editor only shows text through ReadOnlyTextProperty.
				fieldEditor.SetValue(BaseTextBasedFieldEditorContentView.IsReadOnlyProperty, true);

				// ProvideValue is called directly, so these converters are made in code rather
				// than through XAML. Both bind to Behavior and turn it into the wrapper's
				// commands.
				var switchValueConverter = ((IMarkupExtension<IValueConverter>)new AutoFillBehaviorSwitchValueCommandConverter()).ProvideValue(null);
				var checkEditabilityConverter = ((IMarkupExtension<IValueConverter>)new AutoFillBehaviorCheckFieldEditabilityCommandConverter()).ProvideValue(null);

				var wrapper = new AutoFillFieldEditorWrapperContentView();
				wrapper.SetBinding(AutoFillBehaviorKeepOriginalValueBehavior.AutoFillBehaviorProperty, "Behavior");
				wrapper.SetBinding(AutoFillFieldEditorWrapperContentView.SwitchValueCommandProperty, new Binding("Behavior", converter: switchValueConverter));
				wrapper.SetBinding(AutoFillFieldEditorWrapperContentView.CheckFieldEditabilityCommandProperty, new Binding("Behavior", converter: checkEditabilityConverter));
				// The whole wrapper, editor included, is disabled whenever IsEditable is false.
				wrapper.SetBinding(VisualElement.IsEnabledProperty, "IsEditable");
				wrapper.SetValue(AutoFillFieldEditorWrapperContentView.FieldContentViewProperty, fieldEditor);

				var view = new BaseContentView<FormAutoFillListFieldViewModel>();
				view.SetValue(ContentView.ContentProperty, wrapper);
				return view;
			});
		}
	}
}

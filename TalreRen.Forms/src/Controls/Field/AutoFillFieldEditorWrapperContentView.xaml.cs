/*
 * Declares the bindable surface of a wrapper view around an auto-fill field editor. It holds three
 * commands and the editor view placed inside it, and the switch state lives in the class's other
 * part. Because the class's ContentProperty is FieldContentView, an element written inside the
 * wrapper in XAML lands in that property.
 */
using Xamarin.CommunityToolkit.UI.Views;
using System.Windows.Input;
using Xamarin.Essentials;
using TalreRen.Forms.Behaviors;
using Presentation.ViewModel.FormViewer.AutoFill.Field;
using Xamarin.Forms;

namespace TalreRen.Forms.Controls.Field {
    public partial class AutoFillFieldEditorWrapperContentView : ContentView {
        /// <summary>
        /// The command properties bind OneTime, so a command replaced on the view model after the
        /// first binding is not picked up.
        /// </summary>
        public static readonly BindableProperty OpenAutoFillParentFormViewCommandProperty = BindableProperty.Create(nameof(OpenAutoFillParentFormViewCommand), typeof(ICommand), typeof(AutoFillFieldEditorWrapperContentView), null, BindingMode.OneTime);
        public static readonly BindableProperty SwitchValueCommandProperty = BindableProperty.Create(nameof(SwitchValueCommand), typeof(ICommand), typeof(AutoFillFieldEditorWrapperContentView), null, BindingMode.OneTime);
        public static readonly BindableProperty CheckFieldEditabilityCommandProperty = BindableProperty.Create(nameof(CheckFieldEditabilityCommand), typeof(ICommand), typeof(AutoFillFieldEditorWrapperContentView), null, BindingMode.OneTime);
        /// <summary>
        /// Holds the editor to show inside the wrapper; the inline template fills it with a
        /// read-only multi-line text editor.
        /// </summary>
        public static readonly BindableProperty FieldContentViewProperty = BindableProperty.Create(nameof(FieldContentView), typeof(Xamarin.Forms.View), typeof(AutoFillFieldEditorWrapperContentView), null, BindingMode.OneWay, null);
        /// <summary>
        /// InitializeComponent builds the wrapper's children from its XAML, so they exist before
        /// any property set on the new view can reach them.
        /// </summary>
        public AutoFillFieldEditorWrapperContentView() {
            InitializeComponent();
        }

        /// <summary>
        /// Returns null until a command is bound, since each command property defaults to null.
        /// </summary>
        public ICommand OpenAutoFillParentFormViewCommand {
            get => (ICommand)GetValue(OpenAutoFillParentFormViewCommandProperty);
            set => SetValue(OpenAutoFillParentFormViewCommandProperty, value);
        }

        /// <summary>
        /// The class's content property: an element nested in the wrapper in XAML is assigned here.
        /// It defaults to OneWay, unlike the OneTime command properties.
        /// </summary>
        public Xamarin.Forms.View FieldContentView {
            get => (Xamarin.Forms.View)GetValue(FieldContentViewProperty);
            set => SetValue(FieldContentViewProperty, value);
        }

        public ICommand SwitchValueCommand {
            get => (ICommand)GetValue(SwitchValueCommandProperty);
            set => SetValue(SwitchValueCommandProperty, value);
        }

        public ICommand CheckFieldEditabilityCommand {
            get => (ICommand)GetValue(CheckFieldEditabilityCommandProperty);
            set => SetValue(CheckFieldEditabilityCommandProperty, value);
        }
    }
}

/*
 * An InputChip that turns off the inherited ShowAutocompleteSuggestionViewAsDropdown and attaches
 * an InputViewDropdownPopupBehavior instead. It declares PlaceholderView, DropdownView and
 * InputViewDropdownPopup and binds each to the behavior's property of the same name, so values set
 * here in code or XAML reach the behavior. InputView exposes the chip's Entry for the
 * IInputViewContainer contract.
 */
using System.Runtime.CompilerServices;
using TalreRen.Toolkit.XF.Behaviors;
using Xamarin.Forms;

namespace TalreRen.Toolkit.XF.Controls {
    public class InputChipWithInputViewDropdownPopupBehavior : InputChip, IInputViewContainer {
        public InputChipWithInputViewDropdownPopupBehavior() {
            ShowAutocompleteSuggestionViewAsDropdown = false;
            SetInputViewDropdownPopupBehavior();
        }

        public static readonly BindableProperty InputViewDropdownPopupProperty = BindableProperty.Create("InputViewDropdownPopup", typeof(IInputViewDropdownPopup), typeof(InputChipWithInputViewDropdownPopupBehavior), null, BindingMode.OneWay);
        public static readonly BindableProperty PlaceholderViewProperty = BindableProperty.Create("PlaceholderView", typeof(View), typeof(InputChipWithInputViewDropdownPopupBehavior), null, BindingMode.OneWay);
        public static readonly BindableProperty DropdownViewProperty = BindableProperty.Create("DropdownView", typeof(View), typeof(InputChipWithInputViewDropdownPopupBehavior), null, BindingMode.OneWay);

        public IInputViewDropdownPopup InputViewDropdownPopup {
            get { return (IInputViewDropdownPopup)GetValue(InputViewDropdownPopupProperty); }
            set { SetValue(InputViewDropdownPopupProperty, value); }
        }

        public View PlaceholderView {
            get { return (View)GetValue(PlaceholderViewProperty); }
            set { SetValue(PlaceholderViewProperty, value); }
        }

        public View DropdownView {
            get { return (View)GetValue(DropdownViewProperty); }
            set { SetValue(DropdownViewProperty, value); }
        }



        public InputView InputView => this.Entry;

        private void SetInputViewDropdownPopupBehavior() {
            var behavior = new InputViewDropdownPopupBehavior();
            // These bindings name this control as source, so they track it regardless of
            // BindingContext.
            behavior.SetBinding(InputViewDropdownPopupBehavior.PlaceholderViewProperty, new Binding(nameof(PlaceholderView), source: this));
            behavior.SetBinding(InputViewDropdownPopupBehavior.DropdownViewProperty, new Binding(nameof(DropdownView), source: this));
            behavior.SetBinding(InputViewDropdownPopupBehavior.InputViewDropdownPopupProperty, new Binding(nameof(InputViewDropdownPopup), source: this));

            // Done in the constructor, so exactly one such behavior is attached per instance.
            this.Behaviors.Add(behavior);
        }
    }
}

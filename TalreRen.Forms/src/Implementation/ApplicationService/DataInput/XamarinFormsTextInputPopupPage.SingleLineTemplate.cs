/*
 * Builds, in code, the popup content for single-line text input. A styled frame wraps a popup
 * content view with a message label and an entry in its body, and Clear and Set buttons in its
 * footer. The page itself is the binding context, so the title, close action, buttons, message,
 * text and barcode-scan command all bind to page properties by name. Style and padding values come
 * from FindResource, which checks the page's resources before the application's.
 */
using Common.Reactive.Contract;
using Xamarin.CommunityToolkit.Converters;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using TalreRen.Forms.Controls.AccessoryView;
using TalreRen.Forms.View.Base;
using TalreRen.Toolkit.XF.Behaviors;
using TalreRen.Toolkit.XF.Controls;
using TalreRen.Toolkit.XF.Effects;
using ApplicationService.Contract.DataInput;
using ApplicationService.Xamarin.Forms.DataInput;

namespace TalreRen.Forms.Implementation.ApplicationService.DataInput
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class XamarinFormsTextInputPopupPage : BasePopupPage, ITextInputControl, IInputControl<TextInputConfiguration, ITextInputResult>
    {
        #region ctor

        public XamarinFormsTextInputPopupPage() : base()
        {
            InitializeComponent();
        }

        #endregion

        #region Content template

        /// <summary>
        /// Each call creates a new, unshared visual tree. The Set button is built before the entry
        /// because the entry's return behavior needs a reference to it.
        /// </summary>
        private object LoadPopupContentTemplate()
        {
            var frame = new MaterialFrame();
            frame.Style = (Style)FindResource("PopupWrapperMaterialFrameStyle");
            frame.Padding = (Thickness)FindResource("PopupPageContentPadding");
            frame.VerticalOptions = LayoutOptions.Center;

            var popupContent = new PopupContentView();
            popupContent.BindingContext = this;
            popupContent.HorizontalOptions = LayoutOptions.FillAndExpand;
            popupContent.WrapBodyIntoScrollView = false;
            popupContent.VerticalOptions = LayoutOptions.Center;
            // These paths resolve against the page, because BindingContext was set to this just
            // above.
            popupContent.SetBinding(PopupContentView.CloseCommandProperty, "CancelCommand");
            popupContent.SetBinding(PopupContentView.TitleProperty, "Title");
            popupContent.FooterButtonStackLayoutStyle = (Style)FindResource("SetClearFooterButtonStackLayoutStyle");

            var clearButton = new Button();
            clearButton.Style = (Style)FindResource("ClearButtonStyle");
            clearButton.SetBinding(Button.CommandProperty, "ClearCommand");
            // The behavior binds to the same ClearCommand path as the button, so the button and
            // its visibility track one command.
            var clearVisibilityBehavior = new CommandExecutabilityToVisibilityBehavior();
            clearVisibilityBehavior.SetBinding(CommandExecutabilityToVisibilityBehavior.CommandProperty, "ClearCommand");
            clearButton.Behaviors.Add(clearVisibilityBehavior);
            // Footer items keep the order they are added in: Clear first, then Set.
            popupContent.FooterItems.Add(clearButton);

            var setButton = new Button { StyleId = "SetButton" };
            setButton.Style = (Style)FindResource("SetButtonStyle");
            setButton.SetBinding(Button.CommandProperty, "SetCommand");
            var setVisibilityBehavior = new CommandExecutabilityToVisibilityBehavior();
            setVisibilityBehavior.SetBinding(CommandExecutabilityToVisibilityBehavior.CommandProperty, "SetCommand");
            setButton.Behaviors.Add(setVisibilityBehavior);
            popupContent.FooterItems.Add(setButton);

            var body = new StackLayout { VerticalOptions = LayoutOptions.Center };

            var messageLabel = new Label();
            // The label is shown only when Message is neither null nor empty, and it takes its
            // text from the same Message property.
            messageLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("Message", converter: new IsNotNullOrEmptyConverter()));
            messageLabel.SetBinding(Label.TextProperty, "Message");
            body.Children.Add(messageLabel);

            var entry = new MaterialEntry { StyleId = "Entry" };
            // Named in a scope of the frame, as in the multi-line template, so the page finds it to focus.
            var nameScope = new Xamarin.Forms.Internals.NameScope();
            Xamarin.Forms.Internals.NameScope.SetNameScope(frame, nameScope);
            ((Xamarin.Forms.Internals.INameScope)nameScope).RegisterName("Entry", entry);
            entry.BindingContext = this;
            entry.SetBinding(Entry.TextProperty, "Text");
            // The entry's own clear button is turned off, so clearing goes only through the
            // footer's ClearCommand.
            entry.ClearButtonViewMode = ViewMode.Never;

            var accessoryView = new TextInputAccessoryView();
            // Source is given as the page, so this binding does not rely on the accessory view
            // inheriting a binding context.
            accessoryView.SetBinding(TextInputAccessoryView.ScanBarcodeCommandProperty, new Binding("ScanBarcodeCommand", source: this));
            var accessoryEffect = new InputViewKeyboardAccessoryViewEffect();
            accessoryEffect.AccessoryView = accessoryView;
            entry.Effects.Add(accessoryEffect);

            // When the return key is pressed in the entry, this behavior clicks setButton, so
            // Enter runs the same action as the Set button.
            var returnBehavior = new InputViewOnReturnClickButtonBehavior();
            returnBehavior.ButtonToClickOn = setButton;
            entry.Behaviors.Add(returnBehavior);
            body.Children.Add(entry);

            popupContent.Body = body;
            frame.Content = popupContent;
            return frame;
        }

        /// <summary>
        /// A key found in the page's resources wins over the same key in the application's
        /// resources. If neither has the key, or there is no current application, the method
        /// returns null.
        /// </summary>
        private object FindResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
                return value;
            return null;
        }

        #endregion
    }
}

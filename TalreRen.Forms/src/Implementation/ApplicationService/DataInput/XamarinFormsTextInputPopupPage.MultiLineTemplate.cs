/*
 * Builds in code the content of the multi-line variant of the text input popup. The tree is a
 * MaterialFrame around a PopupContentView, whose body is a StackLayout holding a message label and
 * a ContentView that wraps a MaterialEditor. Most bindings resolve against this page: Title,
 * Message, Text, EditorFontSize and the Cancel, Clear, Set and scan commands. Styles and paddings
 * come from FindStaticResource, which checks the page's resources before the application's. The
 * editor container gets its height from a multi-binding over the popup's measured parts, and its
 * pinch gestures go to PinchGestureRecognizer_PinchUpdated.
 */
using ApplicationService.Contract.DataInput;
using ApplicationService.Xamarin.Forms.DataInput;
using Common.Contract;
using Common.IoC.Contract;
using Common.Reactive.Contract;
using Presentation.Contract;
using Presentation.UI.Generic.Contract;
using TalreRen.Forms.Controls.AccessoryView;
using TalreRen.Forms.View.Base;
using TalreRen.Toolkit.XF.Behaviors;
using TalreRen.Toolkit.XF.Controls;
using TalreRen.Toolkit.XF.Effects;
using Xamarin.CommunityToolkit.Converters;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;


namespace TalreRen.Forms.Implementation.ApplicationService.DataInput
{
    [XamlFilePath("Implementation/ApplicationService/DataInput/XamarinFormsTextInputPopupPage.xaml")]
    public partial class XamarinFormsTextInputPopupPage : BasePopupPage, ITextInputControl
    {
        private object CreateMultiLineTemplateContent()
        {
            var frame = new MaterialFrame();
            var popupContentView = new PopupContentView();
            var bodyLayout = new StackLayout();
            var messageLabel = new Label();
            var editorContainer = new ContentView();
            var editor = new MaterialEditor();

            INameScope nameScope = new NameScope();
            // The name scope is attached to the frame, the root of the returned tree, so the names
            // registered below can be looked up from that tree.
            NameScope.SetNameScope(frame, nameScope);
            nameScope.RegisterName("MultiLinePopupContentView", popupContentView);
            // StyleId is set to the registered name only when nothing has set it already.
            if (popupContentView.StyleId == null)
            {
                popupContentView.StyleId = "MultiLinePopupContentView";
            }
            nameScope.RegisterName("MessageLabel", messageLabel);
            if (messageLabel.StyleId == null)
            {
                messageLabel.StyleId = "MessageLabel";
            }
            nameScope.RegisterName("Editor", editor);
            if (editor.StyleId == null)
            {
                editor.StyleId = "Editor";
            }

            frame.Style = (Style)FindStaticResource("PopupWrapperMaterialFrameStyle");
            frame.Padding = (Thickness)FindStaticResource("PopupPageContentPadding");
            frame.VerticalOptions = LayoutOptions.FillAndExpand;

            popupContentView.BindingContext = this;
            popupContentView.HorizontalOptions = LayoutOptions.FillAndExpand;
            // The body is not placed in a scroll view; the editor container instead gets an
            // explicit height from the binding further down.
            popupContentView.SetValue(PopupContentView.WrapBodyIntoScrollViewProperty, false);
            popupContentView.VerticalOptions = LayoutOptions.FillAndExpand;
            // Closing the popup runs the page's CancelCommand.
            popupContentView.SetBinding(PopupContentView.CloseCommandProperty, nameof(CancelCommand));
            popupContentView.SetBinding(PopupContentView.TitleProperty, nameof(Title));
            popupContentView.FooterButtonStackLayoutStyle = (Style)FindStaticResource("SetClearFooterButtonStackLayoutStyle");

            var clearButton = new Button();
            clearButton.Style = (Style)FindStaticResource("ClearButtonStyle");
            // The behavior on this button is bound to the same ClearCommand path as the button
            // itself.
            clearButton.SetBinding(Button.CommandProperty, "ClearCommand");
            var clearButtonVisibilityBehavior = new CommandExecutabilityToVisibilityBehavior();
            clearButtonVisibilityBehavior.SetBinding(CommandExecutabilityToVisibilityBehavior.CommandProperty, "ClearCommand");
            clearButton.Behaviors.Add(clearButtonVisibilityBehavior);
            popupContentView.FooterItems.Add(clearButton);

            var setButton = new Button();
            setButton.Style = (Style)FindStaticResource("SetButtonStyle");
            setButton.SetBinding(Button.CommandProperty, "SetCommand");
            var setButtonVisibilityBehavior = new CommandExecutabilityToVisibilityBehavior();
            setButtonVisibilityBehavior.SetBinding(CommandExecutabilityToVisibilityBehavior.CommandProperty, "SetCommand");
            setButton.Behaviors.Add(setButtonVisibilityBehavior);
            popupContentView.FooterItems.Add(setButton);

            bodyLayout.VerticalOptions = LayoutOptions.StartAndExpand;

            // With Message null or empty, the label is hidden; its Height then feeds x6 of the
            // editor height expression.
            messageLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding(nameof(Message), converter: new IsNotNullOrEmptyConverter()));
            messageLabel.SetBinding(Label.TextProperty, nameof(Message));
            bodyLayout.Children.Add(messageLabel);

            // The editor's Text and EditorFontSize bindings resolve against this page through this
            // context.
            editorContainer.BindingContext = this;
            editorContainer.Padding = new Thickness(0d);
            editorContainer.VerticalOptions = LayoutOptions.FillAndExpand;

            // Editor height is the popup height minus header, footer, two spacings, vertical
            // margin and padding, and the message label height; Math.Min(0,x6) adds back a
            // negative label height, so a label that has not been measured yet (-1) does not
            // change the editor height. Example: 600-60-50-2*8-0-20-x6+Math.Min(0,x6) = 454 for x6 = -1.
            var heightBinding = new MultiBinding
            {
                Converter = new MultiMathExpressionConverter(),
                ConverterParameter = "x0-x1-x2-2*x3-x4-x5-x6+Math.Min(0,x6)"
            };
            // The order of these bindings sets the variable indices: the first is x0 and the
            // message label height is x6, so reordering them changes what the expression
            // subtracts.
            heightBinding.Bindings.Add(new Binding("Height", source: popupContentView));
            heightBinding.Bindings.Add(new Binding("HeaderHeight", source: popupContentView));
            heightBinding.Bindings.Add(new Binding("FooterHeight", source: popupContentView));
            heightBinding.Bindings.Add(new Binding("PopupContentViewSpacing", source: popupContentView));
            heightBinding.Bindings.Add(new Binding("Margin.VerticalThickness", source: popupContentView));
            heightBinding.Bindings.Add(new Binding("Padding.VerticalThickness", source: popupContentView));
            heightBinding.Bindings.Add(new Binding("Height", source: messageLabel));
            editorContainer.SetBinding(VisualElement.HeightRequestProperty, heightBinding);

            var pinchGestureRecognizer = new PinchGestureRecognizer();
            pinchGestureRecognizer.PinchUpdated += PinchGestureRecognizer_PinchUpdated;
            editorContainer.GestureRecognizers.Add(pinchGestureRecognizer);

            // OneWay means font size changes only flow from the page to the editor, never back.
            editor.SetBinding(Editor.FontSizeProperty, nameof(EditorFontSize), BindingMode.OneWay);
            // No mode is given, so the default mode of Editor.TextProperty applies, which lets
            // typed text flow back into the page's Text.
            editor.SetBinding(Editor.TextProperty, nameof(Text));
            // Auto-sizing is off so the editor does not grow with its text; its size follows the
            // container's bound HeightRequest instead.
            editor.SetValue(Editor.AutoSizeProperty, EditorAutoSizeOption.Disabled);
            editor.SetValue(MaterialEditor.LinesProperty, -1);
            editor.SetValue(MaterialEditor.ClearButtonViewModeProperty, ViewMode.Never);

            var accessoryView = new TextInputAccessoryView();
            // The accessory view is attached through an effect rather than added as a child, so
            // these bindings name the page as their source explicitly instead of relying on an
            // inherited binding context.
            accessoryView.SetBinding(TextInputAccessoryView.ScanBarcodeCommandProperty, new Binding(nameof(ScanBarcodeCommand), source: this));
            accessoryView.SetBinding(TextInputAccessoryView.ScanNFCTagCommandProperty, new Binding(nameof(ScanNFCTagCommand), source: this));

            var accessoryViewEffect = new InputViewKeyboardAccessoryViewEffect();
            accessoryViewEffect.AccessoryView = accessoryView;
            editor.Effects.Add(accessoryViewEffect);

            editorContainer.Content = editor;
            bodyLayout.Children.Add(editorContainer);
            // The body is set only after the label and editor container have been added to it.
            popupContentView.SetValue(PopupContentView.BodyProperty, bodyLayout);
            frame.Content = popupContentView;

            return frame;
        }

        /// <summary>
        /// The page's own Resources are tried first, so a key defined there overrides an
        /// application-level entry with the same key; otherwise the lookup falls back to
        /// Application.Current.Resources.
        /// </summary>
        private object FindStaticResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
            {
                return value;
            }

            return Xamarin.Forms.Application.Current.Resources.Get(key);
        }
    }
}

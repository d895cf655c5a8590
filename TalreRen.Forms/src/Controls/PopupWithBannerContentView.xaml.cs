/*
 * Builds a popup body that stacks a banner above caller-supplied content in a vertical StackLayout
 * with no spacing. The constructor builds the layout once, with the banner at index 0 and a
 * behavior that renders an InformativeMessage on it. Later changes to the bindable properties flow
 * through OnPropertyChanged: new inner content replaces whatever sits at index 1, and a new
 * message is pushed into the behavior.
 */
using System.Runtime.CompilerServices;
using Presentation.ViewModel.Common;
using TalreRen.Toolkit.XF.Controls;
using TalreRen.Toolkit.XF.Extensions;
using Xamarin.Forms;


namespace TalreRen.Forms.Controls;


/// <summary>
/// Children declared in XAML are assigned to InnerContent, so they land below the banner.
/// </summary>
[ContentProperty(nameof(InnerContent))]
public class PopupWithBannerContentView : PopupContentView
{
    public static readonly BindableProperty InnerContentProperty =
            BindableProperty.Create(
                    nameof(InnerContent),
                    typeof(Xamarin.Forms.View),
                    typeof(PopupWithBannerContentView),
                    null);


    /// <summary>
    /// The default is View's own vertical default, so the stack lays out as usual until this
    /// property is set.
    /// </summary>
    public static readonly BindableProperty InnerContentVerticalOptionsProperty =
            BindableProperty.Create(
                    nameof(InnerContentVerticalOptions),
                    typeof(LayoutOptions),
                    typeof(PopupWithBannerContentView),
                    Xamarin.Forms.View.VerticalOptionsProperty.DefaultValue);


    public static readonly BindableProperty BannerInformativeMessageProperty =
            BindableProperty.Create(
                    nameof(BannerInformativeMessage),
                    typeof(InformativeMessage),
                    typeof(PopupWithBannerContentView),
                    null);


    /// <summary>
    /// Both fields are assigned in InitContent, which the constructor calls, so they are non-null
    /// afterwards.
    /// </summary>
    private BannerContentView? _bannerContentView;
    private Behaviors.InformativeMessageToBannerBehavior? _bannerBehavior;


    public PopupWithBannerContentView()
    {
        InitContent();
    }


    public Xamarin.Forms.View? InnerContent
    {
        get => (Xamarin.Forms.View?)GetValue(InnerContentProperty);
        set => SetValue(InnerContentProperty, value);
    }


    public LayoutOptions InnerContentVerticalOptions
    {
        get => (LayoutOptions)GetValue(InnerContentVerticalOptionsProperty);
        set => SetValue(InnerContentVerticalOptionsProperty, value);
    }


    public InformativeMessage? BannerInformativeMessage
    {
        get => (InformativeMessage?)GetValue(BannerInformativeMessageProperty);
        set => SetValue(BannerInformativeMessageProperty, value);
    }


    protected override void OnPropertyChanged([CallerMemberName] string? propertyName = null)
    {
        base.OnPropertyChanged(propertyName);

        if (propertyName == InnerContentProperty.PropertyName)
        {
            InsertInnerContent();
        }
        else if (propertyName == BannerInformativeMessageProperty.PropertyName)
        {
            UpdateInformativeMessageToBannerBehavior();
        }
    }

    
    private void InitContent()
    {
        StackLayout stackLayout = new() { Orientation = StackOrientation.Vertical, Spacing = 0 };
        // The binding's source is this view, so the stack's vertical options follow
        // InnerContentVerticalOptions whatever the BindingContext is.
        stackLayout.SetBinding(Xamarin.Forms.View.VerticalOptionsProperty, new Binding(nameof(InnerContentVerticalOptions), source: this));

        _bannerContentView = new BannerContentView();
        _bannerBehavior = new Behaviors.InformativeMessageToBannerBehavior
        {
            LevelToBackgroundColorConverter = new Converters.InformativeMessageLevelToBackgroundColorConverter(),
            LevelToForegroundColorConverter = new Converters.InformativeMessageLevelToForegroundColorConverter(),
            ActionButtonStyle = Application.Current.FromResources<Style>("BannerActionButtonStyle"),
            InformativeMessage = BannerInformativeMessage,
        };
        _bannerContentView.Behaviors.Add(_bannerBehavior);
        stackLayout.Children.Add(_bannerContentView);

        Body = stackLayout;
    }


    private void InsertInnerContent()
    {
        // If Body has been replaced by something other than a StackLayout, the inner content is
        // not inserted.
        if (Body is not StackLayout stackLayout) return;

        // Index 0 is always the banner, so a second child is the previous inner content. Setting A
        // and then B goes [banner, A] to [banner] to [banner, B]; setting null leaves just
        // [banner].
        if (stackLayout.Children.Count > 1)
        {
            stackLayout.Children.RemoveAt(1);
        }

        if (InnerContent != null)
        {
            // The content's own layout options are overwritten so it fills the space below the
            // banner.
            InnerContent.HorizontalOptions = LayoutOptions.FillAndExpand;
            InnerContent.VerticalOptions = LayoutOptions.FillAndExpand;
            stackLayout.Children.Insert(1, InnerContent);
        }
    }


    private void UpdateInformativeMessageToBannerBehavior()
    {
        // Skips the update if the behavior has not been created yet.
        if (_bannerBehavior == null) return;

        _bannerBehavior.InformativeMessage = BannerInformativeMessage;
    }
}

/*
 * Builds the view for one text field on the issue detail page: a label with an icon that shows the
 * field's Text, Icon and an optional Tooltip. Its inner label turns URLs and email addresses into
 * links, and tapping one runs the field view model's SelectHyperlinkCommand. Styles, colours and
 * flags are read from the application resources.
 */
using Presentation.ViewModel.Issue.Detail;
using Presentation.ViewModel.Issue.Detail.Field;
using TalreRen.Forms.Converters;
using TalreRen.Forms.View.Base;
using TalreRen.Toolkit.XF.Controls;
using TalreRen.Toolkit.XF.Effects;
using Xamarin.CommunityToolkit.Converters;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace TalreRen.Forms.View.Issue.Detail
{
    public partial class IssueDetailContentPage : BaseWithBannerContentPage<IssueDetailViewModel>
    {
        /// <summary>
        /// Each call builds a new, separate view tree, and all of its bindings are paths that
        /// resolve against that view's binding context.
        /// </summary>
        private object LoadTextFieldDataTemplate()
        {
            var view = new BaseContentView<IssueDetailTextFieldViewModel>();

            var textLabelWithIcon = new LabelWithIcon
            {
                Style = (Style)Application.Current.Resources.Get("FieldLabelWithIconStyle")
            };
            textLabelWithIcon.SetBinding(LabelWithIcon.TextProperty, new Binding("Text"));
            textLabelWithIcon.SetBinding(LabelWithIcon.IconProperty,
                new Binding("Icon", converter: new IFontBasedIconToFontIconConverter()));
            textLabelWithIcon.MaxLines = (int)Application.Current.Resources.Get("LabelUnlimitedLineCount");
            // The tooltip is switched on only when Tooltip is neither null nor empty, so a Tooltip
            // of "" shows no tooltip.
            textLabelWithIcon.SetBinding(TooltipEffect.HasTooltipProperty,
                new Binding("Tooltip", converter: new IsNotNullOrEmptyConverter()));
            textLabelWithIcon.SetBinding(TooltipEffect.TextProperty, new Binding("Tooltip"));
            // These are dynamic resources, so the tooltip colours follow later changes to the
            // resources, such as a theme switch.
            textLabelWithIcon.SetDynamicResource(TooltipEffect.BackgroundColorProperty, "TooltipBackgroundColor");
            textLabelWithIcon.SetDynamicResource(TooltipEffect.TextColorProperty, "TooltipTextColor");

            // A new style based on BodyLabelStyle keeps its settings and adds the link setters
            // below.
            var labelStyle = new Style(typeof(Label))
            {
                BasedOn = (Style)Application.Current.Resources.Get("BodyLabelStyle")
            };
            labelStyle.Setters.Add(new Setter
            {
                Property = TextAutoLinkEffect.LinkTypeProperty,
                Value = LinkType.Url | LinkType.Email
            });
            labelStyle.Setters.Add(new Setter
            {
                Property = TextAutoLinkEffect.LinkTextColorProperty,
                Value = new DynamicResource("HyperlinkTextColor")
            });
            labelStyle.Setters.Add(new Setter
            {
                Property = TextAutoLinkEffect.UnderlineLinkProperty,
                Value = Application.Current.Resources.Get("UnderlineHyperlink")
            });

            var clickListener = new CommandLinkClickListener();
            // The listener is only a setter value, so it does not inherit a binding context.
            // Binding it to the label's BindingContext lets SelectHyperlinkCommand resolve against
            // the field view model.
            clickListener.SetBinding(BindableObject.BindingContextProperty,
                new Binding("BindingContext", source: textLabelWithIcon));
            clickListener.SetBinding(CommandLinkClickListener.CommandProperty, new Binding("SelectHyperlinkCommand"));
            labelStyle.Setters.Add(new Setter
            {
                Property = TextAutoLinkEffect.ClickListenerProperty,
                Value = clickListener
            });

            // The style is applied only after all of its setters have been added.
            textLabelWithIcon.SetValue(LabelWithIcon.LabelStyleProperty, labelStyle);
            view.Content = textLabelWithIcon;
            return view;
        }
    }
}

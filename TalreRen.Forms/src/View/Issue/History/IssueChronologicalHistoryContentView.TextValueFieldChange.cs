/*
 * Builds the Xamarin.Forms item template for a history entry that records a text field change. It
 * shows a bold label bound to FieldTemplateProperty above a wrapping label bound to Value, in
 * which URLs are turned into links. Tapping the stack runs the item's ActionCommand, while tapping
 * a link runs SelectHyperlinkCommand.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Presentation.ViewModel.Issue.History;

namespace TalreRen.Forms.View.Issue.History
{	
	public partial class IssueChronologicalHistoryContentView : TalreRen.Forms.View.Base.BaseContentView<IssueChronologicalHistoryViewModel>
	{
		private static DataTemplate CreateTextValueFieldChangeTemplate()
		{
			// The delegate runs each time the template is inflated, so every item gets its own
			// layout, labels and link listener.
			return new DataTemplate(delegate
			{
				var stack = new StackLayout();
				var tap = new TapGestureRecognizer();
				tap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("ActionCommand"));
				stack.GestureRecognizers.Add(tap);

				var label1 = new Label()
				{
					FontAttributes = FontAttributes.Bold,
					VerticalOptions = LayoutOptions.Center,
					LineBreakMode = LineBreakMode.WordWrap,
					MaxLines = (int)Application.Current.Resources.Get("LabelUnlimitedLineCount"),
				};
				label1.SetBinding(Label.TextProperty, new Binding("FieldTemplateProperty"));
				stack.Children.Add(label1);

				var label2 = new Label()
				{
					StyleId = "TextLabel",
					VerticalOptions = LayoutOptions.Center,
					LineBreakMode = LineBreakMode.WordWrap,
					MaxLines = (int)Application.Current.Resources.Get("LabelUnlimitedLineCount"),
				};
				label2.SetBinding(Label.TextProperty, new Binding("Value"));
				label2.SetValue(Toolkit.XF.Effects.TextAutoLinkEffect.LinkTypeProperty, Toolkit.XF.Effects.LinkType.Url);
				label2.SetDynamicResource(Toolkit.XF.Effects.TextAutoLinkEffect.LinkTextColorProperty, "HyperlinkTextColor");
				label2.SetValue(Toolkit.XF.Effects.TextAutoLinkEffect.UnderlineLinkProperty, (bool)Application.Current.Resources.Get("UnderlineHyperlink"));
				var clicker = new Toolkit.XF.Effects.CommandLinkClickListener();
				// The listener is not in the visual tree, so it does not inherit a BindingContext.
				// Binding it to label2's BindingContext makes SelectHyperlinkCommand resolve
				// against the same item.
				clicker.SetBinding(BindableObject.BindingContextProperty, new Binding("BindingContext", source: label2));
				clicker.SetBinding(Toolkit.XF.Effects.CommandLinkClickListener.CommandProperty, new Binding("SelectHyperlinkCommand"));
				label2.SetValue(Toolkit.XF.Effects.TextAutoLinkEffect.ClickListenerProperty, clicker);
				stack.Children.Add(label2);

				return stack;
			});
		}
	}
}

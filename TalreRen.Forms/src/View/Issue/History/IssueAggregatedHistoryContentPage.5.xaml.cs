/*
 * Builds the row template for text-valued fields on the issue history page. Each row is a
 * horizontal stack of an icon view and a label, and all bindings resolve against that row's field
 * view model.
 */
using System.Collections.Immutable;
using System.Reactive;
using System.Reactive.Linq;
using Autofac;
using Presentation.ViewModel.Issue.History;
using ReactiveUI;
using TalreRen.Forms.View.Base;
using TalreRen.Forms.View.Issue.History.IssueCategory;
using TalreRen.Forms.View.Issue.History.IssueField;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalreRen.Forms.View.Issue.History {
    public partial class IssueAggregatedHistoryContentPage : BaseContentPage<IssueAggregatedHistoryViewModel> {
        /// <summary>
        /// The lambda given to DataTemplate runs once per rendered item, so each row gets its own
        /// views and gesture recognizers.
        /// </summary>
        private static DataTemplate CreateTextValueFieldTemplate() {
            return new DataTemplate(() => {
                var icon = new ContentView();
                // The icon view's whole binding context becomes the Icon object, so anything
                // inside it binds against Icon rather than the field.
                icon.SetBinding(BindableObject.BindingContextProperty, nameof(ITextValueFieldViewModel.Icon));

                var text = new Label();
                // The path goes through TextState to its Value member.
                text.SetBinding(Label.TextProperty, nameof(ITextValueFieldViewModel.TextState) + ".Value");

                var hyperlinkTap = new TapGestureRecognizer();
                hyperlinkTap.SetBinding(TapGestureRecognizer.CommandProperty, nameof(ITextValueFieldViewModel.SelectHyperlinkCommand));
                text.GestureRecognizers.Add(hyperlinkTap);

                var layout = new StackLayout {
                    Orientation = StackOrientation.Horizontal,
                    Children = { icon, text }
                };

                // The whole row carries ActionCommand, while the label also carries its own
                // recognizer bound to SelectHyperlinkCommand.
                var actionTap = new TapGestureRecognizer();
                actionTap.SetBinding(TapGestureRecognizer.CommandProperty, nameof(IFieldViewModel.ActionCommand));
                layout.GestureRecognizers.Add(actionTap);

                return layout;
            });
        }
    }
}

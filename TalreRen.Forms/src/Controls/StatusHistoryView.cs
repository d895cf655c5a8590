/*
 * Lays out one status-history entry as a vertical stack. It shows a status label tinted by
 * StatusColor, the author, a date label fed from the parts of DateLabel, and a note that hides
 * itself when empty and makes its links clickable. Every child binds to this view's own bindable
 * properties with the view as the binding source. Callers therefore bind those properties, and the
 * children follow.
 */
using System.Windows.Input;
using TalreRen.Toolkit.XF.Effects;
using Xamarin.Forms;

namespace TalreRen.Forms.Controls
{
    /// <summary>
    /// One status change of a history: the status in its colour, who made it and when, and the
    /// note with its links opened through SelectHyperlinkCommand.
    /// </summary>
    public class StatusHistoryView : ContentView
    {
        /// <summary>
        /// These bindable properties store the values behind the properties below, so each can be
        /// bound or changed after construction and the inner controls update to match.
        /// </summary>
        public static readonly BindableProperty DateLabelProperty = BindableProperty.Create(nameof(DateLabel), typeof(Presentation.ViewModel.Common.RecordDateLabel), typeof(StatusHistoryView));

        public static readonly BindableProperty TitleProperty = BindableProperty.Create(nameof(Title), typeof(string), typeof(StatusHistoryView));

        /// <summary>
        /// Defaults to Color.Default, which the status label uses as its background until a colour
        /// is set.
        /// </summary>
        public static readonly BindableProperty StatusColorProperty = BindableProperty.Create(nameof(StatusColor), typeof(Color), typeof(StatusHistoryView), Color.Default);

        public static readonly BindableProperty CreatedByProperty = BindableProperty.Create(nameof(CreatedBy), typeof(string), typeof(StatusHistoryView));

        public static readonly BindableProperty NoteProperty = BindableProperty.Create(nameof(Note), typeof(string), typeof(StatusHistoryView));

        public static readonly BindableProperty SelectHyperlinkCommandProperty = BindableProperty.Create(nameof(SelectHyperlinkCommand), typeof(ICommand), typeof(StatusHistoryView));

        /// <summary>
        /// All bindings here name this view as their source, so they ignore any inherited
        /// BindingContext.
        /// </summary>
        public StatusHistoryView()
        {
            var status = new StatusLabel { HorizontalOptions = LayoutOptions.Start };
            status.SetBinding(StatusLabel.TitleProperty, new Binding(nameof(Title), source: this));
            // The status colour is applied to the label's background, not to its text.
            status.SetBinding(BackgroundColorProperty, new Binding(nameof(StatusColor), source: this));

            var createdBy = new Label();
            createdBy.SetBinding(Label.TextProperty, new Binding(nameof(CreatedBy), source: this));

            var date = new RecordDateLabel();
            // These paths run through DateLabel, so replacing DateLabel updates the date, the
            // tooltip and the sync flag together.
            date.SetBinding(RecordDateLabel.DateProperty, new Binding("DateLabel.Date", source: this));
            date.SetBinding(RecordDateLabel.TooltipProperty, new Binding("DateLabel.Tooltip", source: this));
            date.SetBinding(RecordDateLabel.IsRecordSynchronizedProperty, new Binding("DateLabel.IsSynchronized", source: this));

            var note = new Label();
            note.SetBinding(Label.TextProperty, new Binding(nameof(Note), source: this));
            // The note is hidden when it is null or empty, so it takes no space in the stack.
            note.SetBinding(IsVisibleProperty, new Binding(nameof(Note), source: this, converter: new Xamarin.CommunityToolkit.Converters.IsNotNullOrEmptyConverter()));
            var linkListener = new CommandLinkClickListener();
            // The command is bound rather than copied, so a command set after construction still
            // reaches the listener.
            linkListener.SetBinding(CommandLinkClickListener.CommandProperty, new Binding(nameof(SelectHyperlinkCommand), source: this));
            // Link detection covers all link types, and clicks on a detected link go to the
            // listener whose command is bound above.
            TextAutoLinkEffect.SetLinkType(note, LinkType.All);
            TextAutoLinkEffect.SetClickListener(note, linkListener);

            // Children appear top to bottom in this order.
            Content = new StackLayout { Children = { status, createdBy, date, note } };
        }

        public Presentation.ViewModel.Common.RecordDateLabel DateLabel
        {
            get => (Presentation.ViewModel.Common.RecordDateLabel)GetValue(DateLabelProperty);
            set => SetValue(DateLabelProperty, value);
        }

        public string Title
        {
            get => (string)GetValue(TitleProperty);
            set => SetValue(TitleProperty, value);
        }

        public Color StatusColor
        {
            get => (Color)GetValue(StatusColorProperty);
            set => SetValue(StatusColorProperty, value);
        }

        public string CreatedBy
        {
            get => (string)GetValue(CreatedByProperty);
            set => SetValue(CreatedByProperty, value);
        }

        public string Note
        {
            get => (string)GetValue(NoteProperty);
            set => SetValue(NoteProperty, value);
        }

        public ICommand SelectHyperlinkCommand
        {
            get => (ICommand)GetValue(SelectHyperlinkCommandProperty);
            set => SetValue(SelectHyperlinkCommandProperty, value);
        }
    }
}

using System.Diagnostics.CodeAnalysis;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalreRen.Forms.Controls.Comment
{
    [SuppressMessage("Design", "CA1001:Types that own disposable fields should be disposable", Justification = "Control will be diestroyed when carrier object is destroyed")]
    public partial class CommentView : ContentView
    {
        #region BindableProperties

        /// <summary>
        /// <see cref="BindableProperty"/> for the <see cref="CreatedBy"/> property
        /// </summary>
        public static readonly BindableProperty CreatedByProperty =
            BindableProperty.Create(
                nameof(CreatedBy),
                returnType: typeof(string),
                declaringType: typeof(CommentView)
            );


        /// <summary>
        /// <see cref="BindableProperty"/> for the <see cref="UserInitials"/> property
        /// </summary>
        public static readonly BindableProperty UserInitialsProperty =
            BindableProperty.Create(
                nameof(UserInitials),
                returnType: typeof(string),
                declaringType: typeof(CommentView)
            );


        /// <summary>
        /// <see cref="BindableProperty"/> for the <see cref="UserProfilePicture"/> property
        /// </summary>
        public static readonly BindableProperty UserProfilePictureProperty =
            BindableProperty.Create(
                nameof(UserProfilePicture),
                returnType: typeof(ImageSource),
                declaringType: typeof(CommentView)
            );

        /// <summary>
        /// <see cref="BindableProperty"/> for the <see cref="DateLabel"/> property
        /// </summary>
        public static readonly BindableProperty DateLabelProperty =
            BindableProperty.Create(
                nameof(DateLabel),
                returnType: typeof(Presentation.ViewModel.Common.RecordDateLabel),
                declaringType: typeof(CommentView)
            );

        /// <summary>
        /// <see cref="BindableProperty"/> for the <see cref="Subtitle"/> property
        /// </summary>
        public static readonly BindableProperty SubtitleProperty =
            BindableProperty.Create(
                nameof(Subtitle),
                returnType: typeof(string),
                declaringType: typeof(CommentView)
            );

        /// <summary>
        /// <see cref="BindableProperty"/> for the <see cref="Comment"/> property
        /// </summary>
        public static readonly BindableProperty CommentProperty =
            BindableProperty.Create(
                nameof(Comment),
                returnType: typeof(string),
                declaringType: typeof(CommentView)
            );

        /// <summary>
        /// <see cref="BindableProperty"/> for the <see cref="MentionedUsers"/> property
        /// </summary>
        public static readonly BindableProperty MentionedUsersProperty =
            BindableProperty.Create(
                nameof(MentionedUsers),
                returnType: typeof(string),
                declaringType: typeof(CommentView)
            );

        /// <summary>
        /// <see cref="BindableProperty"/> for the <see cref="GoToParentCommentCommand"/> property
        /// </summary>
        public static readonly BindableProperty GoToParentCommentCommandProperty =
            BindableProperty.Create(
                nameof(GoToParentCommentCommand),
                returnType: typeof(ICommand),
                declaringType: typeof(CommentView)
            );

        /// <summary>
        /// <see cref="BindableProperty"/> for the <see cref="ReplyCommentCommand"/> property
        /// </summary>
        public static readonly BindableProperty ReplyCommentCommandProperty =
            BindableProperty.Create(
                nameof(ReplyCommentCommand),
                returnType: typeof(ICommand),
                declaringType: typeof(CommentView)
            );

        /// <summary>
        /// <see cref="BindableProperty"/> for the <see cref="EditCommentCommand"/> property
        /// </summary>
        public static readonly BindableProperty EditCommentCommandProperty =
            BindableProperty.Create(
                nameof(EditCommentCommand),
                returnType: typeof(ICommand),
                declaringType: typeof(CommentView)
            );

        /// <summary>
        /// <see cref="BindableProperty"/> for the <see cref="DeleteCommentCommand"/> property
        /// </summary>
        public static readonly BindableProperty DeleteCommentCommandProperty =
            BindableProperty.Create(
                nameof(DeleteCommentCommand),
                returnType: typeof(ICommand),
                declaringType: typeof(CommentView)
            );

        /// <summary>
        /// <see cref="BindableProperty"/> for the <see cref="ShowMentionedUserListCommand"/> property
        /// </summary>
        public static readonly BindableProperty ShowMentionedUserListCommandProperty =
            BindableProperty.Create(
                nameof(ShowMentionedUserListCommand),
                returnType: typeof(ICommand),
                declaringType: typeof(CommentView)
            );

        /// <summary>
        /// <see cref="BindableProperty"/> for the <see cref="SelectHyperlinkCommand"/> property
        /// </summary>
        public static readonly BindableProperty SelectHyperlinkCommandProperty =
            BindableProperty.Create(
                nameof(SelectHyperlinkCommand),
                returnType: typeof(ICommand),
                declaringType: typeof(CommentView)
            );
        #endregion

        #region Constructors and Destructors
        /// <summary>
        /// Initialises a new instance of the <see cref="CommentView"/> class.
        /// </summary>
        public CommentView()
        {
            // Builds the XAML tree. The inner frame binds to this control through x:Reference, so
            // every binding below reads the properties of this view, not the BindingContext it
            // inherits from its page or list item. Setting BindingContext on the control therefore
            // does not feed these bindings; callers must bind each property explicitly.
            InitializeComponent();
        }
        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets name of user that has created comment
        /// </summary>
        public string CreatedBy
        {
            get
            {
                return (string)GetValue(CreatedByProperty);
            }

            set
            {
                SetValue(CreatedByProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets initials of user that has created comment
        /// </summary>
        public string UserInitials
        {
            get
            {
                return (string)GetValue(UserInitialsProperty);
            }

            set
            {
                // Shown by the avatar. How it is combined with UserProfilePicture is decided by
                // the avatar control, not here.
                SetValue(UserInitialsProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets profile picture of user that has created comment
        /// </summary>
        public ImageSource UserProfilePicture
        {
            get
            {
                return (ImageSource)GetValue(UserProfilePictureProperty);
            }

            set
            {
                SetValue(UserProfilePictureProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets subtitle
        /// </summary>
        public string Subtitle
        {
            get
            {
                return (string)GetValue(SubtitleProperty);
            }

            set
            {
                // Rendered as HTML, not plain text, so markup in the value is interpreted. A null
                // or empty value hides the subtitle label entirely, and with it the tap that goes
                // to the parent comment.
                SetValue(SubtitleProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets date label
        /// </summary>
        public Presentation.ViewModel.Common.RecordDateLabel DateLabel
        {
            get
            {
                return (Presentation.ViewModel.Common.RecordDateLabel)GetValue(DateLabelProperty);
            }

            set
            {
                // The view reads Date, Tooltip and IsSynchronized from this object. A null value
                // leaves all three date bindings at their defaults rather than throwing.
                SetValue(DateLabelProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets comment text
        /// </summary>
        public string Comment
        {
            get
            {
                return (string)GetValue(CommentProperty);
            }

            set
            {
                // Shown as plain label text. Links inside it become clickable only when
                // SelectHyperlinkCommand is set.
                SetValue(CommentProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the names of the mentioned users
        /// </summary>
        public string MentionedUsers
        {
            get
            {
                return (string)GetValue(MentionedUsersProperty);
            }

            set
            {
                // Shown as the caption of the mentioned-users button. Whether that button appears
                // depends on ShowMentionedUserListCommand, not on this text.
                SetValue(MentionedUsersProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the command to go to the parent comment
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1716:IdentifiersShouldNotMatchKeywords", MessageId = "Parent", Justification = "Need to be named like this")]
        public ICommand GoToParentCommentCommand
        {
            get
            {
                return (ICommand)GetValue(GoToParentCommentCommandProperty);
            }

            set
            {
                // Runs on a tap anywhere on the subtitle. Because the subtitle is hidden when
                // empty, this command has no tap target unless Subtitle has text.
                SetValue(GoToParentCommentCommandProperty, value);
            }
        }
        
        /// <summary>
        /// Gets or sets the reply command
        /// </summary>
        public ICommand ReplyCommentCommand
        {
            get
            {
                return (ICommand)GetValue(ReplyCommentCommandProperty);
            }

            set
            {
                // The reply button's visibility follows this command's CanExecute. A null command
                // hides the button, so "not allowed" is expressed through the command rather than
                // a separate flag.
                SetValue(ReplyCommentCommandProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the edit command
        /// </summary>
        public ICommand EditCommentCommand
        {
            get
            {
                return (ICommand)GetValue(EditCommentCommandProperty);
            }

            set
            {
                // The edit button follows the same rule as reply: it is hidden unless the command
                // exists and can execute. Its visibility changes only when the command raises
                // CanExecuteChanged.
                SetValue(EditCommentCommandProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the delete command
        /// </summary>
        public ICommand DeleteCommentCommand
        {
            get
            {
                return (ICommand)GetValue(DeleteCommentCommandProperty);
            }

            set
            {
                // The delete button is shown only while this command can execute. A null command
                // leaves no delete button visible.
                SetValue(DeleteCommentCommandProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the command to show the popup displaying the list of mentioned users
        /// </summary>
        public ICommand ShowMentionedUserListCommand
        {
            get
            {
                return (ICommand)GetValue(ShowMentionedUserListCommandProperty);
            }

            set
            {
                // The mentioned-users button is shown only while this command can execute, so a
                // null command or a false CanExecute hides it even when MentionedUsers has text.
                // Raise CanExecuteChanged to update visibility.
                SetValue(ShowMentionedUserListCommandProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the command to select a hyperlink from within the comment
        /// </summary>
        public ICommand SelectHyperlinkCommand
        {
            get
            {
                return (ICommand)GetValue(SelectHyperlinkCommandProperty);
            }

            set
            {
                // When this command is null, the converter chain maps it to LinkType.None, so the
                // comment text shows no detected links at all. Any non-null command switches to
                // LinkType.All, which underlines and colours every link and routes taps through
                // CommandLinkClickListener.
                SetValue(SelectHyperlinkCommandProperty, value);
            }
        }

        #endregion
    }
}

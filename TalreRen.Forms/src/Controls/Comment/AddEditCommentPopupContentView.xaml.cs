/*
 * Declares a popup content view for adding or editing a comment, optionally alongside a parent
 * comment. It is built entirely from bindable properties. Each static BindableProperty field
 * registers a value slot on the view, and a matching CLR property reads and writes that slot
 * through GetValue and SetValue. Bindings from XAML or code and direct assignments therefore all
 * share one stored value. Every property flows only from its binding source into the view, except
 * Comment, which also flows back. The constructor only loads the XAML markup paired with this
 * partial class.
 */
using Presentation.ViewModel.Common;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using TalreRen.Toolkit.XF.Controls;

namespace TalreRen.Forms.Controls.Comment
{
    public partial class AddEditCommentPopupContentView : PopupContentView
    {
        /// <summary>
        /// The name string passed to Create matches the CLR property name, so bindings that target
        /// HasParentComment resolve to this slot. As a bool, its default value is false until
        /// something binds or assigns it.
        /// </summary>
        public static readonly BindableProperty HasParentCommentProperty = BindableProperty.Create(
            "HasParentComment",
            typeof(bool),
            typeof(AddEditCommentPopupContentView),
            defaultValue: default,
            defaultBindingMode: BindingMode.OneWay);
        /// <summary>
        /// The ParentComment group of properties holds display data for the parent comment. Each
        /// starts as null and, being OneWay, only receives values from its binding source.
        /// </summary>
        public static readonly BindableProperty ParentCommentCreatedByProperty = BindableProperty.Create(
            "ParentCommentCreatedBy",
            typeof(string),
            typeof(AddEditCommentPopupContentView),
            defaultValue: default,
            defaultBindingMode: BindingMode.OneWay);
        public static readonly BindableProperty ParentCommentUserInitialsProperty = BindableProperty.Create(
            "ParentCommentUserInitials",
            typeof(string),
            typeof(AddEditCommentPopupContentView),
            defaultValue: default,
            defaultBindingMode: BindingMode.OneWay);
        public static readonly BindableProperty ParentCommentUserProfilePictureProperty = BindableProperty.Create(
            "ParentCommentUserProfilePicture",
            typeof(ImageSource),
            typeof(AddEditCommentPopupContentView),
            defaultValue: default,
            defaultBindingMode: BindingMode.OneWay);
        /// <summary>
        /// The declared type is RecordDateLabel, so a value stored here must be that type or null.
        /// The getter casts to it.
        /// </summary>
        public static readonly BindableProperty ParentCommentDateLabelProperty = BindableProperty.Create(
            "ParentCommentDateLabel",
            typeof(RecordDateLabel),
            typeof(AddEditCommentPopupContentView),
            defaultValue: default,
            defaultBindingMode: BindingMode.OneWay);
        /// <summary>
        /// Registered after ParentCommentDateLabel, while its CLR wrapper comes before it.
        /// Registration order has no effect because each slot is looked up by its field, not by
        /// position.
        /// </summary>
        public static readonly BindableProperty ParentCommentSubtitleProperty = BindableProperty.Create(
            "ParentCommentSubtitle",
            typeof(string),
            typeof(AddEditCommentPopupContentView),
            defaultValue: default,
            defaultBindingMode: BindingMode.OneWay);
        public static readonly BindableProperty ParentCommentCommentProperty = BindableProperty.Create(
            "ParentCommentComment",
            typeof(string),
            typeof(AddEditCommentPopupContentView),
            defaultValue: default,
            defaultBindingMode: BindingMode.OneWay);
        public static readonly BindableProperty ParentCommentMentionedUsersProperty = BindableProperty.Create(
            "ParentCommentMentionedUsers",
            typeof(string),
            typeof(AddEditCommentPopupContentView),
            defaultValue: default,
            defaultBindingMode: BindingMode.OneWay);
        /// <summary>
        /// Holds an ICommand for the parent comment's mentioned-user list. The view only stores the
        /// command; invoking it is left to whatever consumes the property.
        /// </summary>
        public static readonly BindableProperty ParentCommentShowMentionedUserListCommandProperty = BindableProperty.Create(
            "ParentCommentShowMentionedUserListCommand",
            typeof(ICommand),
            typeof(AddEditCommentPopupContentView),
            defaultValue: default,
            defaultBindingMode: BindingMode.OneWay);
        /// <summary>
        /// EditingAction and EditingActionCommand form a pair: a string value and the command that
        /// goes with it, both supplied by the binding source.
        /// </summary>
        public static readonly BindableProperty EditingActionProperty = BindableProperty.Create(
            "EditingAction",
            typeof(string),
            typeof(AddEditCommentPopupContentView),
            defaultValue: default,
            defaultBindingMode: BindingMode.OneWay);
        public static readonly BindableProperty EditingActionCommandProperty = BindableProperty.Create(
            "EditingActionCommand",
            typeof(ICommand),
            typeof(AddEditCommentPopupContentView),
            defaultValue: default,
            defaultBindingMode: BindingMode.OneWay);
        /// <summary>
        /// UserInitials, UserProfilePicture and Subtitle mirror the parent-comment fields without
        /// the ParentComment prefix, so the current comment and the parent can be bound separately.
        /// </summary>
        public static readonly BindableProperty UserInitialsProperty = BindableProperty.Create(
            "UserInitials",
            typeof(string),
            typeof(AddEditCommentPopupContentView),
            defaultValue: default,
            defaultBindingMode: BindingMode.OneWay);
        public static readonly BindableProperty UserProfilePictureProperty = BindableProperty.Create(
            "UserProfilePicture",
            typeof(ImageSource),
            typeof(AddEditCommentPopupContentView),
            defaultValue: default,
            defaultBindingMode: BindingMode.OneWay);
        public static readonly BindableProperty SubtitleProperty = BindableProperty.Create(
            "Subtitle",
            typeof(string),
            typeof(AddEditCommentPopupContentView),
            defaultValue: default,
            defaultBindingMode: BindingMode.OneWay);
        /// <summary>
        /// This is the only TwoWay property, so text changed on the view side is written back to
        /// the bound source, for example a view-model string property. Switching it to OneWay would
        /// stop edits from reaching that source.
        /// </summary>
        public static readonly BindableProperty CommentProperty = BindableProperty.Create(
            "Comment",
            typeof(string),
            typeof(AddEditCommentPopupContentView),
            defaultValue: default,
            defaultBindingMode: BindingMode.TwoWay);
        /// <summary>
        /// MentionedUsers is a plain string, like ParentCommentMentionedUsers. Any structure inside
        /// that string is up to the producer and consumer, not to this view.
        /// </summary>
        public static readonly BindableProperty MentionedUsersProperty = BindableProperty.Create(
            "MentionedUsers",
            typeof(string),
            typeof(AddEditCommentPopupContentView),
            defaultValue: default,
            defaultBindingMode: BindingMode.OneWay);
        /// <summary>
        /// ShowMentionedUserListCommand and MentionUserCommand are separate slots, so one can be
        /// bound while the other stays null.
        /// </summary>
        public static readonly BindableProperty ShowMentionedUserListCommandProperty = BindableProperty.Create(
            "ShowMentionedUserListCommand",
            typeof(ICommand),
            typeof(AddEditCommentPopupContentView),
            defaultValue: default,
            defaultBindingMode: BindingMode.OneWay);
        public static readonly BindableProperty MentionUserCommandProperty = BindableProperty.Create(
            "MentionUserCommand",
            typeof(ICommand),
            typeof(AddEditCommentPopupContentView),
            defaultValue: default,
            defaultBindingMode: BindingMode.OneWay);

        /// <summary>
        /// InitializeComponent loads the paired XAML, creating its elements and the bindings
        /// declared there.
        /// </summary>
        public AddEditCommentPopupContentView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Each wrapper casts the stored object back to its declared type. This cast holds because
        /// BindableProperty only accepts values compatible with the type given to Create.
        /// </summary>
        public bool HasParentComment
        {
            get => (bool)GetValue(HasParentCommentProperty);
            set => SetValue(HasParentCommentProperty, value);
        }

        public string ParentCommentCreatedBy
        {
            get => (string)GetValue(ParentCommentCreatedByProperty);
            set => SetValue(ParentCommentCreatedByProperty, value);
        }

        public string ParentCommentUserInitials
        {
            get => (string)GetValue(ParentCommentUserInitialsProperty);
            set => SetValue(ParentCommentUserInitialsProperty, value);
        }

        public ImageSource ParentCommentUserProfilePicture
        {
            get => (ImageSource)GetValue(ParentCommentUserProfilePictureProperty);
            set => SetValue(ParentCommentUserProfilePictureProperty, value);
        }

        public string ParentCommentSubtitle
        {
            get => (string)GetValue(ParentCommentSubtitleProperty);
            set => SetValue(ParentCommentSubtitleProperty, value);
        }

        /// <summary>
        /// The getter returns null until a RecordDateLabel is bound or assigned, because the
        /// registered default is null.
        /// </summary>
        public RecordDateLabel ParentCommentDateLabel
        {
            get => (RecordDateLabel)GetValue(ParentCommentDateLabelProperty);
            set => SetValue(ParentCommentDateLabelProperty, value);
        }

        public string ParentCommentComment
        {
            get => (string)GetValue(ParentCommentCommentProperty);
            set => SetValue(ParentCommentCommentProperty, value);
        }

        public string ParentCommentMentionedUsers
        {
            get => (string)GetValue(ParentCommentMentionedUsersProperty);
            set => SetValue(ParentCommentMentionedUsersProperty, value);
        }

        public ICommand ParentCommentShowMentionedUserListCommand
        {
            get => (ICommand)GetValue(ParentCommentShowMentionedUserListCommandProperty);
            set => SetValue(ParentCommentShowMentionedUserListCommandProperty, value);
        }

        /// <summary>
        /// Set and read like any other OneWay property. Assigning it from code replaces the value
        /// until the binding source next pushes an update.
        /// </summary>
        public string EditingAction
        {
            get => (string)GetValue(EditingActionProperty);
            set => SetValue(EditingActionProperty, value);
        }

        public ICommand EditingActionCommand
        {
            get => (ICommand)GetValue(EditingActionCommandProperty);
            set => SetValue(EditingActionCommandProperty, value);
        }

        public string UserInitials
        {
            get => (string)GetValue(UserInitialsProperty);
            set => SetValue(UserInitialsProperty, value);
        }

        public ImageSource UserProfilePicture
        {
            get => (ImageSource)GetValue(UserProfilePictureProperty);
            set => SetValue(UserProfilePictureProperty, value);
        }

        public string Subtitle
        {
            get => (string)GetValue(SubtitleProperty);
            set => SetValue(SubtitleProperty, value);
        }

        /// <summary>
        /// Because the property is TwoWay, assigning Comment from code also updates the bound
        /// source property, not just the view.
        /// </summary>
        public string Comment
        {
            get => (string)GetValue(CommentProperty);
            set => SetValue(CommentProperty, value);
        }

        public string MentionedUsers
        {
            get => (string)GetValue(MentionedUsersProperty);
            set => SetValue(MentionedUsersProperty, value);
        }

        /// <summary>
        /// Declared before ShowMentionedUserListCommand, although the fields are registered in the
        /// opposite order. The two are independent, so the order does not matter.
        /// </summary>
        public ICommand MentionUserCommand
        {
            get => (ICommand)GetValue(MentionUserCommandProperty);
            set => SetValue(MentionUserCommandProperty, value);
        }

        /// <summary>
        /// Returns null when nothing has been bound, so callers should check for null before
        /// calling Execute or CanExecute.
        /// </summary>
        public ICommand ShowMentionedUserListCommand
        {
            get => (ICommand)GetValue(ShowMentionedUserListCommandProperty);
            set => SetValue(ShowMentionedUserListCommandProperty, value);
        }
	}
}

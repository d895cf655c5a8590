/*
 * Titled, optionally separated collection of menu entries that sits between items and the menu
 * view: it records the MenuView it belongs to and stamps itself as parent on each item added.
 */
using Xamarin.Forms;

namespace TalreRen.Toolkit.XF.Controls.Menu
{
    public class MenuGroup : ContainerBindableObject<BaseMenuItem>
    {
        public string Title
        {
            get => (string)GetValue(TitleProperty);
            set => SetValue(TitleProperty, value);
        }

        public bool HasSeparator
        {
            get => (bool)GetValue(HasSeparatorProperty);
            set => SetValue(HasSeparatorProperty, value);
        }

        private MenuView _parentMenuView;
        public MenuView ParentMenuView
        {
            get => _parentMenuView;
            set
            {
                _parentMenuView = value;
                OnPropertyChanged(nameof(ParentMenuView));
            }
        }

        /// <summary>
        /// Setting the parent link here is what lets a MenuItem reach this group's MenuView and its
        /// dismiss command.
        /// </summary>
        public override void Add(BaseMenuItem item)
        {
            base.Add(item);
            item.ParentMenuGroup = this;
        }

        public static readonly BindableProperty TitleProperty = BindableProperty.Create(
             nameof(Title), typeof(string), typeof(MenuGroup)
        );

        /// <summary>
        /// The separator is on by default; the default value passed is true.
        /// </summary>
        public static readonly BindableProperty HasSeparatorProperty = BindableProperty.Create(
             nameof(HasSeparator), typeof(bool), typeof(MenuGroup), true
        );
    }
}

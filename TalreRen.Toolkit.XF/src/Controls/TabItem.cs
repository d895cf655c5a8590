/*
 * Describes one tab as a bindable element that holds a header view, a content view and a flag
 * marking the current tab.
 */
using Xamarin.Forms;

namespace TalreRen.Toolkit.XF.Controls
{
    public class TabItem : Element
    {
        /// <summary>
        /// Header and Content default to null, so a tab shows no views until both are set.
        /// </summary>
        public static readonly BindableProperty HeaderProperty =
            BindableProperty.Create(nameof(TabItem.Header), typeof(View), typeof(TabItem), null, BindingMode.OneWay);

        public static readonly BindableProperty ContentProperty =
            BindableProperty.Create(nameof(TabItem.Content), typeof(View), typeof(TabItem), null, BindingMode.OneWay);

        /// <summary>
        /// OneWayToSource means a binding copies the value set on this item out to its source, not
        /// the reverse; the default is false.
        /// </summary>
        public static readonly BindableProperty IsCurrentProperty =
            BindableProperty.Create(nameof(TabItem.IsCurrent), typeof(bool), typeof(TabItem), false, BindingMode.OneWayToSource);

        public View Header
        {
            get => (View)GetValue(TabItem.HeaderProperty);
            set => SetValue(TabItem.HeaderProperty, value);
        }

        public View Content
        {
            get => (View)GetValue(TabItem.ContentProperty);
            set => SetValue(TabItem.ContentProperty, value);
        }

        public bool IsCurrent
        {
            get => (bool)GetValue(TabItem.IsCurrentProperty);
            set => SetValue(TabItem.IsCurrentProperty, value);
        }
    }
}

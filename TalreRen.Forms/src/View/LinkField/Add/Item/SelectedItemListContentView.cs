/*
 * Puts an ImageButton above a CollectionView in a vertical StackLayout and forwards three bindable
 * properties to them. A page sets ItemsSource, ItemTemplate and BackCommand on this view, and the
 * inner controls follow through bindings whose source is the view itself.
 */
using System.Collections;
using System.Windows.Input;
using Xamarin.Forms;

namespace TalreRen.Forms.View.LinkField.Add.Item
{
    /// <summary>
    /// The selected items of a link field's add page: a back button over the items, each shown by
    /// ItemTemplate.
    /// </summary>
    public class SelectedItemListContentView : ContentView
    {
        /// <summary>
        /// Has no default value, so the list stays empty until a caller sets ItemsSource.
        /// </summary>
        public static readonly BindableProperty ItemsSourceProperty =
            BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(SelectedItemListContentView));

        public static readonly BindableProperty ItemTemplateProperty =
            BindableProperty.Create(nameof(ItemTemplate), typeof(DataTemplate), typeof(SelectedItemListContentView));

        public static readonly BindableProperty BackCommandProperty =
            BindableProperty.Create(nameof(BackCommand), typeof(ICommand), typeof(SelectedItemListContentView));

        public SelectedItemListContentView()
        {
            var backButton = new ImageButton { HorizontalOptions = LayoutOptions.Start };
            // A dynamic resource lets the style resolve from application resources and follow
            // later changes to that key.
            backButton.SetDynamicResource(StyleProperty, "NavigationPageToolbarBackButtonImageButtonStyle");
            // The source is this view, not the inherited BindingContext, so the button always uses
            // the BackCommand set on this control.
            backButton.SetBinding(ImageButton.CommandProperty, new Binding(nameof(BackCommand), source: this));
            var collectionView = new CollectionView();
            // Both item bindings read this view's properties, so changing ItemsSource or
            // ItemTemplate after construction updates the CollectionView.
            collectionView.SetBinding(ItemsView.ItemsSourceProperty, new Binding(nameof(ItemsSource), source: this));
            collectionView.SetBinding(ItemsView.ItemTemplateProperty, new Binding(nameof(ItemTemplate), source: this));
            Content = new StackLayout { Children = { backButton, collectionView } };
        }

        public IEnumerable ItemsSource
        {
            get => (IEnumerable)GetValue(ItemsSourceProperty);
            set => SetValue(ItemsSourceProperty, value);
        }

        public DataTemplate ItemTemplate
        {
            get => (DataTemplate)GetValue(ItemTemplateProperty);
            set => SetValue(ItemTemplateProperty, value);
        }

        public ICommand BackCommand
        {
            get => (ICommand)GetValue(BackCommandProperty);
            set => SetValue(BackCommandProperty, value);
        }
    }
}

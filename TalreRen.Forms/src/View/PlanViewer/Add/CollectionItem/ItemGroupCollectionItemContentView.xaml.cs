/*
 * Xamarin.Forms content view that shows one item group in the plan viewer's add list, bound to an
 * item group view model, and carries a bindable IsSubItem flag that XAML can bind to.
 */
using TalreRen.Forms.View.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalreRen.Forms.View.PlanViewer.Add.CollectionItem
{
    public partial class ItemGroupCollectionItemContentView : BaseContentView<Presentation.ViewModel.PlanViewer.Add.ItemGroupViewModel>
    {
        /// <summary>
        /// No default value is passed, so the flag reads as false until something sets or binds it.
        /// </summary>
        public static readonly BindableProperty IsSubItemProperty = 
            BindableProperty.Create(nameof(IsSubItem), typeof(bool), typeof(ItemGroupCollectionItemContentView));

        public ItemGroupCollectionItemContentView()
        {
            InitializeComponent();
        }

        public bool IsSubItem
        {
            // The value is stored through the bindable property so that bindings and styles see
            // each change.
            get => (bool) GetValue(IsSubItemProperty);
            set => SetValue(IsSubItemProperty, value);
        }
    }
}

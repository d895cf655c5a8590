/*
 * Code-behind for a compiled XAML content view that adds one bindable boolean, IsSubItem, which
 * bindings or markup can set on each instance.
 */
using Presentation.ViewModel.Picker.Category;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalreRen.Forms.View.Picker.Category.CollectionItem
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ItemGroupCollectionItemContentView
    {
        public ItemGroupCollectionItemContentView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// No default value is passed, so IsSubItem reads false until it is set.
        /// </summary>
        public static readonly BindableProperty IsSubItemProperty =
            BindableProperty.Create
            (
                propertyName: nameof(IsSubItem),
                returnType: typeof(bool),
                declaringType: typeof(ItemGroupCollectionItemContentView)
            );

        /// <summary>
        /// Keep this wrapper to GetValue and SetValue only, so values set through bindings are read
        /// back here.
        /// </summary>
        public bool IsSubItem { get => (bool)GetValue(IsSubItemProperty); set => SetValue(IsSubItemProperty, value); }
    }
}

/*
 * A collection item view for an ItemGroupViewModel, with a bool IsSubItem flag that the view's
 * markup or its parent can bind to.
 */
using Presentation.ViewModel.Picker.ExternalCamera;
using TalreRen.Forms.View.Base;
using Xamarin.Forms;

namespace TalreRen.Forms.View.Picker.ExternalCamera.CollectionItem
{
	public partial class ItemGroupCollectionItemContentView : BaseContentView<ItemGroupViewModel>
	{
		/// <summary>
		/// Bindings to IsSubItem that give no mode default to two-way, so a value set on the view
		/// is written back to the bound source.
		/// </summary>
		public static readonly BindableProperty IsSubItemProperty = BindableProperty.Create("IsSubItem", typeof(bool), typeof(ItemGroupCollectionItemContentView), null, BindingMode.TwoWay);

		public ItemGroupCollectionItemContentView() => InitializeComponent();

		/// <summary>
		/// A plain CLR wrapper over IsSubItemProperty, so code and bindings read and write the same
		/// stored value.
		/// </summary>
		public bool IsSubItem
		{
			get => (bool)GetValue(IsSubItemProperty);
			set => SetValue(IsSubItemProperty, value);
		}
	}
}

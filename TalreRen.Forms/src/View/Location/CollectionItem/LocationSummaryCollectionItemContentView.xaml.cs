/*
 * Content view for one location summary item in a collection, typed to ILocationSummaryViewModel
 * through its base class, with a bindable command that a containing view can supply.
 */
using Presentation.ViewModel.Location.Summary;
using TalreRen.Forms.View.Base;
using System.Windows.Input;
using Xamarin.Forms;

namespace TalreRen.Forms.View.Location.CollectionItem
{
    public partial class LocationSummaryCollectionItemContentView : BaseContentView<ILocationSummaryViewModel>
    {
        #region Fields & Properties
        /// <summary>
        /// One-way binding, so values flow from the source into this view only.
        /// </summary>
        public static readonly BindableProperty ItemSelectedCommandProperty =
            BindableProperty.Create("ItemSelectedCommand", typeof(ICommand), typeof(LocationSummaryCollectionItemContentView), defaultBindingMode: BindingMode.OneWay);

        /// <summary>
        /// Backed by the bindable property store, so bindings and direct sets share one value.
        /// </summary>
        public ICommand ItemSelectedCommand {
            get {
                return ((ICommand)(GetValue(ItemSelectedCommandProperty)));
            }
            set {
                SetValue(ItemSelectedCommandProperty, value);
            }
        }
        #endregion

        public LocationSummaryCollectionItemContentView()
        {
            // Builds the XAML-defined children.
            InitializeComponent();
        }
    }
}

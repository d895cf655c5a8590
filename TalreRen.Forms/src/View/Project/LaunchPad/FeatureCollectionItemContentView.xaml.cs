/*
 * A Xamarin.Forms view for one feature item in a collection. Its constructor loads the markup, and
 * it exposes bindable properties: four boolean flags (sub-item, first, last, expanded) and a click
 * command. A parent sets these through bindings. No property-changed callbacks are registered, so
 * this class runs no code when a value changes.
 */
using Presentation.ViewModel.Project.LaunchPad.Feature;
using TalreRen.Forms.View.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalreRen.Forms.View.Project.LaunchPad
{
    public partial class FeatureCollectionItemContentView
    {
        #region Field


        #endregion


        #region Constructors

        public FeatureCollectionItemContentView()
        {
            // Builds the element tree from the paired XAML. It must run before any named element
            // from the markup is touched.
            InitializeComponent();
        }

        #endregion

        #region BindableProperty


        /// <summary>
        /// Each boolean flag here and below defaults to false and binds OneWay. Values flow from
        /// the binding source into the view, and local changes are not written back.
        /// </summary>
        public static readonly BindableProperty IsSubItemProperty =
            BindableProperty.Create(nameof(IsSubItem), typeof(bool), typeof(FeatureCollectionItemContentView), false,
                BindingMode.OneWay);

        public bool IsSubItem
        {
            get => (bool) GetValue(IsSubItemProperty);
            set => SetValue(IsSubItemProperty, value);
        }

        public static readonly BindableProperty IsFirstOfTheListProperty =
            BindableProperty.Create(nameof(IsFirstOfTheList), typeof(bool), typeof(FeatureCollectionItemContentView), false,
                BindingMode.OneWay);

        public bool IsFirstOfTheList
        {
            get => (bool) GetValue(IsFirstOfTheListProperty);
            set => SetValue(IsFirstOfTheListProperty, value);
        }

        public static readonly BindableProperty IsLastOfTheListProperty =
            BindableProperty.Create(nameof(IsLastOfTheList), typeof(bool), typeof(FeatureCollectionItemContentView), false,
                BindingMode.OneWay);
        public bool IsLastOfTheList
        {
            get => (bool) GetValue(IsLastOfTheListProperty);
            set => SetValue(IsLastOfTheListProperty, value);
        }

        public static readonly BindableProperty IsExpandedProperty =
            BindableProperty.Create(nameof(IsExpanded), typeof(bool), typeof(FeatureCollectionItemContentView), false,
                BindingMode.OneWay);

        public bool IsExpanded
        {
            get => (bool) GetValue(IsExpandedProperty);
            set => SetValue(IsExpandedProperty, value);
        }


        /// <summary>
        /// Defaults to null, so an item with no bound command has nothing to run.
        /// </summary>
        public static readonly BindableProperty OnClickCommandProperty = BindableProperty.Create(
            nameof(OnClickCommand), typeof(System.Windows.Input.ICommand), typeof(FeatureCollectionItemContentView),
            null, BindingMode.OneWay);

        public System.Windows.Input.ICommand OnClickCommand
        {
            // The cast yields null while the property is unset.
            get => (System.Windows.Input.ICommand) GetValue(OnClickCommandProperty);
            set => SetValue(OnClickCommandProperty, value);
        }

        #endregion
    }
}

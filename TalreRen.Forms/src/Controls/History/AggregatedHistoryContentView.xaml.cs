/*
 * Wraps a history view in a bindable control. A page binds snapshot details, a list of items and a
 * current item onto it. InitializeComponent builds the markup, which provides BottomSheetView.
 * Content written between the control's tags is assigned to HistoryContentView. Whenever
 * CurrentItem changes, the bottom sheet is opened, and nothing in this class closes it again.
 */
using System.Collections;
using TalreRen.Toolkit.XF.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalreRen.Forms.Controls.History
{
    [ContentProperty(nameof(HistoryContentView))]
    public partial class AggregatedHistoryContentView : ContentView
    {
        public static readonly BindableProperty SnapshotTypeProperty = BindableProperty.Create(nameof(SnapshotType), typeof(string), typeof(AggregatedHistoryContentView));
        public static readonly BindableProperty CreatedByProperty = BindableProperty.Create(nameof(CreatedBy), typeof(string), typeof(AggregatedHistoryContentView));
        public static readonly BindableProperty DateLabelProperty = BindableProperty.Create(nameof(DateLabel), typeof(Presentation.ViewModel.Common.RecordDateLabel), typeof(AggregatedHistoryContentView));
        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(AggregatedHistoryContentView));
        /// <summary>
        /// Two-way by default, so a selection made inside the control is written back to the bound
        /// source without the page declaring Mode=TwoWay.
        /// </summary>
        public static readonly BindableProperty CurrentItemProperty = BindableProperty.Create(nameof(CurrentItem), typeof(object), typeof(AggregatedHistoryContentView), defaultBindingMode: BindingMode.TwoWay);
        /// <summary>
        /// Holds a binding path as text, not a colour value itself.
        /// </summary>
        public static readonly BindableProperty CurrentItemColorBindingPathProperty = BindableProperty.Create(nameof(CurrentItemColorBindingPath), typeof(string), typeof(AggregatedHistoryContentView));
        /// <summary>
        /// Named by the ContentProperty attribute, so child markup placed inside the control lands
        /// here.
        /// </summary>
        public static readonly BindableProperty HistoryContentViewProperty = BindableProperty.Create(nameof(HistoryContentView), typeof(Xamarin.Forms.View), typeof(AggregatedHistoryContentView));

        public AggregatedHistoryContentView()
        {
            // Creates BottomSheetView, which OnPropertyChanged dereferences whenever CurrentItem
            // changes.
            InitializeComponent();
        }

        public string SnapshotType
        { 
            get { return (string) GetValue(SnapshotTypeProperty); }
            set { SetValue(SnapshotTypeProperty, value); }
        }
        
        public string CreatedBy
        { 
            get { return (string) GetValue(CreatedByProperty); }
            set { SetValue(CreatedByProperty, value); }
        }
        
        public Presentation.ViewModel.Common.RecordDateLabel DateLabel
        { 
            get { return (Presentation.ViewModel.Common.RecordDateLabel) GetValue(DateLabelProperty); }
            set { SetValue(DateLabelProperty, value); }
        }
        
        public IEnumerable ItemsSource
        { 
            get { return (IEnumerable) GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }
        
        public object CurrentItem
        { 
            get { return GetValue(CurrentItemProperty); }
            set { SetValue(CurrentItemProperty, value); }
        }
        
        public string CurrentItemColorBindingPath
        { 
            get { return (string) GetValue(CurrentItemColorBindingPathProperty); }
            set { SetValue(CurrentItemColorBindingPathProperty, value); }
        }
        
        public Xamarin.Forms.View HistoryContentView
        { 
            get { return (Xamarin.Forms.View) GetValue(HistoryContentViewProperty); }
            set { SetValue(HistoryContentViewProperty, value); }
        }

        protected override void OnPropertyChanged(string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);

            // Matched by name, so any change to CurrentItem opens the sheet, including a reset to
            // null. Assigning the value it already holds raises no change and leaves the sheet as
            // it is.
            if (propertyName == CurrentItemProperty.PropertyName)
            {
                BottomSheetView.IsExpanded = true;
            }
        }
    }
}

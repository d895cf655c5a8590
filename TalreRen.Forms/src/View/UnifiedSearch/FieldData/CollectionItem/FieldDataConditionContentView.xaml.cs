/*
 * A Xamarin.Forms view for one field-data filter condition, bound to its view model, exposing a
 * command a parent can bind to remove it.
 */
using System.Windows.Input;
using TalreRen.Forms.View.Base;
using Presentation.ViewModel.UnifiedSearch.Filter.FieldData;
using Xamarin.Forms;

namespace TalreRen.Forms.View.UnifiedSearch.FieldData.CollectionItem
{
    public partial class FieldDataConditionContentView : BaseContentView<FieldDataConditionViewModel>
    {
        #region Bindable Properties

        /// <summary>
        /// Null by default and one-way, so the parent's bound command flows in and the view never
        /// writes it back.
        /// </summary>
        public static readonly BindableProperty RemoveConditionCommandProperty =
             BindableProperty.Create(
                nameof(RemoveConditionCommand),
                typeof(ICommand),
                typeof(FieldDataConditionContentView),
                defaultValue: null,
                defaultBindingMode: BindingMode.OneWay
            );

        #endregion

        #region Bindable Properties Accessors

        /// <summary>
        /// Backed by the bindable property store, so bindings and direct sets share one value.
        /// </summary>
        public ICommand RemoveConditionCommand
        {
            get => (ICommand)GetValue(RemoveConditionCommandProperty);
            set => SetValue(RemoveConditionCommandProperty, value);
        }

        #endregion
        
        #region Constructors
        
        /// <summary>
        /// The default constructor.
        /// </summary>
        public FieldDataConditionContentView()
        {
            // Builds the controls declared in the paired XAML.
            InitializeComponent();
        }
        
        #endregion
    }
}

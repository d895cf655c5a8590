/*
 * Exposes a selection command and its parameter as bindable properties on a view typed to a form
 * summary view model, so a parent can set or bind them. Both values live in the Xamarin.Forms
 * property store, and each CLR property only reads or writes its BindableProperty.
 */
using System.Windows.Input;
using Xamarin.Forms;

namespace TalreRen.Forms.View.Form.CollectionItem
{
    public partial class FormSummaryCollectionItemContentView : TalreRen.Forms.View.Base.BaseContentView<Presentation.ViewModel.Form.Summary.IFormSummaryViewModel>
    {
        
        /// <summary>
        /// No default value is given, so the command is null until set or bound.
        /// </summary>
        public static readonly BindableProperty ItemSelectedCommandProperty = BindableProperty.Create(nameof(ItemSelectedCommand), typeof(ICommand), typeof(FormSummaryCollectionItemContentView));
        
        /// <summary>
        /// Typed as object, so any value, including null, can be passed to the command.
        /// </summary>
        public static readonly BindableProperty ItemSelectedCommandParameterProperty = BindableProperty.Create(nameof(ItemSelectedCommandParameter), typeof(object), typeof(FormSummaryCollectionItemContentView));
        
        public FormSummaryCollectionItemContentView()
        {
            this.InitializeComponent();
        }
        
        public ICommand ItemSelectedCommand
        {
            get
            {
                // The cast accepts null and fails only if a non-ICommand value was stored.
                return ((ICommand)(this.GetValue(ItemSelectedCommandProperty)));
            }
            set
            {
                this.SetValue(ItemSelectedCommandProperty, value);
            }
        }
        
        public object ItemSelectedCommandParameter
        {
            get
            {
                return this.GetValue(ItemSelectedCommandParameterProperty);
            }
            set
            {
                this.SetValue(ItemSelectedCommandParameterProperty, value);
            }
        }
    }
}

/*
 * Declares a Xamarin.Forms content view for a FreeTextMultiValueFilterViewModel, built on
 * BaseContentView, whose layout comes from its XAML.
 */
using System.Diagnostics.CodeAnalysis;
using System.Reactive;
using System.Reactive.Linq;
using Presentation.ViewModel.UnifiedSearch.Filter;
using ReactiveUI.Validation.Extensions;
using TalreRen.Forms.View.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalreRen.Forms.View.UnifiedSearch.Filter
{
    public partial class FreeTextMultiValueFilterContentView : BaseContentView<FreeTextMultiValueFilterViewModel>
    {
        public FreeTextMultiValueFilterContentView()
        {
            // Loads the XAML layout; named XAML elements can only be used after this call.
            InitializeComponent();
        }
    }
}

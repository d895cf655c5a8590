/*
 * Connects a chip-style single-value picker to the view model's SelectedValue, so the on-screen
 * selection and the model stay in step.
 */
using System.Linq;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using TalreRen.Forms.View.Base;
using Presentation.ViewModel.UnifiedSearch.Filter;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using TalreRen.Toolkit.XF.Controls;
using TalreRen.Toolkit.XF.Effects;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalreRen.Forms.View.UnifiedSearch.Filter
{
    public partial class GroupedEnumSingleValueFilterContentView : BaseContentView<GroupedEnumSingleValueFilterViewModel>
    {
        public GroupedEnumSingleValueFilterContentView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Reactive raises change notifications, so bindings see the adapter that InitUi assigns
        /// after construction.
        /// </summary>
        [Reactive]
        public InputChipSingleValueAdapter<IEnumItemViewModel> SingleValueAdapter { get; private set; }

        protected override void InitUi(CompositeDisposable disposables)
        {
            base.InitUi(disposables);

            // Reads tolerate a missing ViewModel but writes do not; each SelectedValue change is
            // reduced to Unit as a refresh signal, and the adapter is disposed with the InitUi
            // scope.
            SingleValueAdapter = new InputChipSingleValueAdapter<IEnumItemViewModel>(
                    () => ViewModel?.SelectedValue,
                    v => ViewModel.SelectedValue = v,
                    this.WhenAnyValue(x => x.ViewModel.SelectedValue).Select(_ => Unit.Default))
                .DisposeWith(disposables);
        }
    }
}

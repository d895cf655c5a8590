/*
 * Xamarin.Forms view that links a single-value input chip adapter to the view model's selected
 * enum item, creating the adapter during UI setup.
 */
using System.Linq;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Presentation.ViewModel.UnifiedSearch.Filter;
using TalreRen.Forms.View.Base;
using TalreRen.Toolkit.XF.Controls;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalreRen.Forms.View.UnifiedSearch.Filter;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class EnumSingleValueFilterContentView :
    BaseContentView<EnumSingleValueFilterViewModel>
{
    public EnumSingleValueFilterContentView()
    {
        InitializeComponent();
    }

    /// <summary>
    /// [Reactive] raises change notification when InitUi assigns the adapter, so bindings to it
    /// pick up the new instance.
    /// </summary>
    [Reactive]
    public InputChipSingleValueAdapter<IEnumItemViewModel>? SingleValueAdapter { get; private set; }
    
    protected override void InitUi(System.Reactive.Disposables.CompositeDisposable disposables)
    {
        base.InitUi(disposables);
        // The adapter reads and writes ViewModel.SelectedValue and is signalled on every change to
        // it; writes assume a view model is set.
        SingleValueAdapter = new InputChipSingleValueAdapter<IEnumItemViewModel>(
                () => ViewModel?.SelectedValue,
                v => ViewModel!.SelectedValue = v,
                this.WhenAnyValue(x => x.ViewModel.SelectedValue).Select(_ => Unit.Default))
            .DisposeWith(disposables);
    }
}

/*
 * Exposes the view model's single string Value to an input-chip control through an adapter that
 * reads, writes and watches that value, built in InitUi.
 */
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using System.Reactive;
using System.Reactive.Disposables;
using TalreRen.Forms.View.Base;
using Presentation.ViewModel.UnifiedSearch.Filter;
using TalreRen.Toolkit.XF.Controls;
using System.Reactive.Linq;
namespace TalreRen.Forms.View.UnifiedSearch.Filter
{
	public partial class FreeTextSingleValueFilterContentView : BaseContentView<FreeTextSingleValueFilterViewModel>
	{
		public FreeTextSingleValueFilterContentView()
		{
			InitializeComponent();
		}

		/// <summary>
		/// The adapter is assigned after construction, so the property must raise change
		/// notification for bindings to pick it up.
		/// </summary>
		[Reactive]
		public InputChipSingleValueAdapter<string> SingleValueAdapter { get; private set; }

		protected override void InitUi(CompositeDisposable disposables)
		{
			base.InitUi(disposables);
			// Each change of ViewModel.Value is mapped to Unit to signal a refresh, and the
			// adapter is disposed along with the given disposables.
			SingleValueAdapter = new InputChipSingleValueAdapter<string>(
				() => ViewModel?.Value,
				(v) => ViewModel.Value = v,
				this.WhenAnyValue(x => x.ViewModel.Value).Select(_ => Unit.Default)).DisposeWith(disposables);
		}
	}
}

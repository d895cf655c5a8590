/*
 * Shows the view model's form list in a popup and serves as the collection view's reordering
 * delegate, scrolling to the view model's focus index on the main thread and passing drag checks
 * and drops to the view model.
 */
using System;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Runtime.CompilerServices;
using Presentation.ViewModel.Process.AddEdit;
using ReactiveUI;
using TalreRen.Forms.View.Base;
using TalreRen.Toolkit.XF.Effects;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalreRen.Forms.View.Process.AddEdit;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class AddFormToProcessPopupPage : BasePopupPage<AddFormToProcessViewModel>, ICollectionViewItemReorderingEffectDelegate
{
	public AddFormToProcessPopupPage()
	{
		InitializeComponent();
	}

	/// <summary>
	/// The subscription is added to the given disposables, so it ends when they are disposed.
	/// </summary>
	protected override void InitUi(CompositeDisposable disposables)
	{
		base.InitUi(disposables);

		this.WhenAnyValue(x => x.ViewModel.IndexToFoxusOn)
			.ObserveOn(RxApp.MainThreadScheduler)
			.Subscribe(index =>
			{
				if (index == null || ViewModel.Forms.Count < index)
				{
					return;
				}

				// Exceptions from scrolling are swallowed so a failed scroll does not end the
				// subscription.
				try
				{
					CollectionView.ScrollTo((int)index, position: ScrollToPosition.MakeVisible);
				}
				catch
				{
					// ignored
				}
			}).DisposeWith(disposables);
	}

	public bool CanMoveItem(int position)
	{
		if (ViewModel.Forms.Count < position)
		{
			return false;
		}

		// Only new form summary entries may be dragged; other items stay fixed.
		return ViewModel.Forms[position] is AddFormToProcessViewModel.NewFormSummaryViewModel;
	}

	public bool CanMoveItemToPosition(int sourcePosition, int destinationPosition)
	{
		if (ViewModel.Forms.Count < sourcePosition)
		{
			return false;
		}

		var form = ViewModel.Forms[sourcePosition];

		return ViewModel.CanMove(form, destinationPosition);
	}

	public void OnMoved(int sourcePosition, int targetPosition)
	{
		if (ViewModel.Forms.Count < sourcePosition)
		{
			return;
		}

		// The item is looked up by its pre-move position before the view model attempts the move.
		ViewModel.TryMove(ViewModel.Forms[sourcePosition], targetPosition);
	}
}

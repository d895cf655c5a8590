/*
 * Runs a multi-selection popup page. It pushes the view model's selected values into the
 * collection view, then reports that selection back to the view model. It keeps the view in step
 * whenever ValueSelected emits.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Disposables;
using Presentation.ViewModel.Picker;
using ReactiveUI;
using Xamarin.Forms;

namespace TalreRen.Forms.View.Picker
{
    public class MultiPickerPopupPage<TValue> : BasePickerPopupPage<MultiPickerViewModel<TValue>, MultiPickerContentView, IEnumerable<TValue>>
        where TValue : IOptionViewModel
    {
        private MultiPickerContentView _multiPickerContentView;

        /// <summary>
        /// The cached instance is what InitUi and ReplaceSelectedItems use, so this must run before
        /// them.
        /// </summary>
        protected override MultiPickerContentView CreatePickingContentView()=> _multiPickerContentView ?? (_multiPickerContentView = new MultiPickerContentView());

        protected override void InitUi(CompositeDisposable disposables)
        {
            base.InitUi(disposables);

            //Initialize selection in collection view
            ReplaceSelectedItems(ViewModel!.SelectedValue);
            // Feeds the view's resulting selection back so both sides start from the same set.
            ViewModel!.SelectValue(_multiPickerContentView.OptionCollectionView.SelectedItems.Cast<TValue>());

            this.WhenAnyObservable(x => x.ViewModel.ValueSelected)
                .Subscribe(ReplaceSelectedItems)
                .DisposeWith(disposables);
        }

        private void ReplaceSelectedItems(IEnumerable<TValue> selectedValues)
        {
            // A null selection becomes empty, which clears the view's selection.
            if (selectedValues == null)
            {
                selectedValues = Enumerable.Empty<TValue>();
            }

            // Replaces the whole selection in one call.
            _multiPickerContentView.OptionCollectionView.UpdateSelectedItems(selectedValues.Cast<object>().ToList());
        }
    }
}

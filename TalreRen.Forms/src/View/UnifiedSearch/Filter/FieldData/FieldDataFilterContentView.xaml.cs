/*
 * Turns chip additions in the InputChip control into view-model actions. When an added item is a
 * TemplateFieldDataConditionBuilderViewModel, the suggestion list is hidden and
 * OpenFieldDataConditionBuilderCommand runs with that item as its parameter.
 */
using System;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Presentation.ViewModel.UnifiedSearch.Filter.FieldData;
using ReactiveUI;
using TalreRen.Forms.View.Base;

namespace TalreRen.Forms.View.UnifiedSearch.Filter.FieldData
{
    public partial class FieldDataFilterContentView : BaseContentView<FieldDataFilterViewModel>
    {
        public FieldDataFilterContentView()
        {
        }

        protected override void InitComponent()
        {
            // Builds the XAML-declared elements, including the InputChip that InitUi subscribes
            // to.
            InitializeComponent();
        }

        protected override void InitUi(CompositeDisposable disposables)
        {
            base.InitUi(disposables);

            // Items of any other type are filtered out and trigger nothing. The subscription ends
            // when disposables is disposed.
            Observable.FromEventPattern<EventHandler<object>, object>(
                    h => this.InputChip.ChipItemAdded += h, h => this.InputChip.ChipItemAdded -= h)
                .Where(o => o.EventArgs is TemplateFieldDataConditionBuilderViewModel)
                .Select(o => o.EventArgs as TemplateFieldDataConditionBuilderViewModel)
                .Do(_ => this.InputChip.HideSuggestions())
                .InvokeCommand(this, t => t.ViewModel.OpenFieldDataConditionBuilderCommand)
                .DisposeWith(disposables);
        }
    }
}

/*
 * Reports as an observable whether every mandatory field template has a field view model that
 * holds or will restore a value. Each new template list replaces the previous inner stream through
 * Switch, and a null or empty list yields true at once. Otherwise the field view models are bound
 * to a source list and re-checked on HasValue changes and every second, throttled to 50 ms, with
 * repeated results suppressed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Business.Contract.Model.Issue.Field;
using Common.Extension;
using Common.Reactive.Extensions;
using DynamicData;
using EntitySynchronizer.Contract.Entity;
using Presentation.ViewModel.Issue;
using Presentation.ViewModel.Issue.AddEdit.Field;

namespace Presentation.Implementation.Presentation.ViewModel.Issue.AddEdit
{
	public class FieldViewModelMandatoryFieldFilledInEvaluator : IMandatoryFieldFilledInEvaluator
	{
		private readonly IObservable<IEnumerable<BaseIssueEditFieldViewModel>> _issueFieldViewModels;
		public FieldViewModelMandatoryFieldFilledInEvaluator(IObservable<IEnumerable<BaseIssueEditFieldViewModel>> issueFieldViewModels)
		{
			_issueFieldViewModels = issueFieldViewModels;
		}

		public IObservable<bool?> ObserveAllMandatoryFilledAreFilledIn(IObservable<IAddIssueStatusState> stateObservable, IObservable<IEnumerable<IIssueFieldTemplate>> mandatoryFieldTemplates)
		{
			return Observable.Create<bool?>(obs =>
			{
				var disposables = new CompositeDisposable();
				mandatoryFieldTemplates.Select(fieldTemplates =>
				{
					if (fieldTemplates == null || !fieldTemplates.Any()) return Observable.Return(true as bool?);

					// The binding subscription goes into the outer disposables, so it lasts until
					// the whole subscription ends.
					_issueFieldViewModels.BindToSourceList(out var boundList).Subscribe().DisposeWith(disposables);

					return boundList.Connect()
						.StartWithEmpty()
						.AutoRefresh(vm => vm.HasValue)
						.ToCollection()
						.CombineLatest(Observable.Interval(TimeSpan.FromSeconds(1)).StartWith(0),
							(x, _) => x)
						.Throttle(TimeSpan.FromMilliseconds(50))
						.Select(fields =>
						{
							// Fields are reduced to one per template Id, so ToDictionary does not
							// throw on duplicate Ids.
							var issueFieldDictionary = fields.DistinctBy(f => f.IssueFieldTemplate.Id).ToDictionary(f => f.IssueFieldTemplate.Id);

							// A template with no matching field counts as unfilled and makes the
							// result false.
							return fieldTemplates.All(ft => issueFieldDictionary.TryGetValue(ft.Id, out var fieldVm) && fieldVm.HasValueSetOrToBeRestored()) as bool?;
						});
				}).Switch().DistinctUntilChanged().Subscribe(obs).DisposeWith(disposables);

				return disposables;
			});
		}
	}
}

/*
 * Derives a process's displayed status from the status histories of its forms. The one-argument
 * overload evaluates every form through the injected form evaluator and keys the results by form
 * id. The two-argument overload keeps the newest form per template and chooses among their
 * statuses, returning a status history and sometimes the form it came from, or two nulls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Business.Service.ItemStatus;
using Common.Extension;
using Data.RealmDatabase.Model.Form;
using Data.RealmDatabase.Model.Form.FormStatus;
using Data.RealmDatabase.Model.Process;

namespace Business.Implementation.Service.ItemStatus
{
	internal class RealmProcessStatusEvaluator : IRealmProcessStatusEvaluator
	{
		private readonly IRealmFormStatusEvaluator _realmFormStatusEvaluator;

		public RealmProcessStatusEvaluator(
			IRealmFormStatusEvaluator realmFormStatusEvaluator)
		{
			realmFormStatusEvaluator.AssertNotNull(nameof(realmFormStatusEvaluator));

			_realmFormStatusEvaluator = realmFormStatusEvaluator;
		}

		public VirtualProcessStatus EvaluateStatus(RealmProcess process)
		{
			if (process == null)
				return new VirtualProcessStatus(null, null);

			// Duplicate form ids would make ToDictionary throw.
			var formStatuses =
				process.Forms.ToList()
					.Select(form => new {Form = form, Status = _realmFormStatusEvaluator.EvaluateStatus(form)})
					.ToDictionary(h => h.Form.Id, h => h.Status);

			return EvaluateStatus(process, formStatuses);
		}

		public VirtualProcessStatus EvaluateStatus(RealmProcess process,
			IDictionary<string, RealmFormStatusHistory> formStatusHistories)
		{
			if (process == null)
				return new VirtualProcessStatus(null, null);

			// Keeps one form per template: the one with the latest received date, where a missing
			// date ranks newest, then the latest creation date.
			var forms = process.Forms.ToList().GroupBy(f => f.FormTemplateId).Select(g =>
				g.OrderByDescending(f => f.ReceivedDate ?? DateTimeOffset.MaxValue)
					.ThenByDescending(f => f.CreatedDate).FirstOrDefault()).ToList();

			// With a single template the process shows that form's status; a missing dictionary
			// entry gives a null status.
			if (forms.Count == 1)
			{
				var latestForm = forms.First();
				formStatusHistories.TryGetValue(latestForm.Id, out var curStatus);
				return new VirtualProcessStatus(curStatus, null);
			}

			// Reached only with zero forms, because the single-form case has already returned.
			if (forms.Count <= 1)
				return new VirtualProcessStatus(null, null);

			var latestStatus = new FormStatusWrapper
			{
				Form = null,
				FormStatusHistory = null
			};
			var lastNonFinishedStatus = new FormStatusWrapper
			{
				Form = null,
				FormStatusHistory = null,
				IsInitial = false
			};
			// Need to assert to form statuses are all same
			var isSameStatus = true;

			// Tracks the newest status overall and the newest status that is not both passed and
			// terminal. Forms with no entry or a null entry are skipped.
			foreach (var formEntity in forms)
			{
				if (!formStatusHistories.TryGetValue(formEntity.Id, out var formStatus))
					continue;
				if (formStatus == null)
					continue;

				var formCurStatus = formStatus.FormStatus;
				var isInitialForm = formEntity.History.Count() == 1;

				// Compares against the newest status seen so far: a different title or color,
				// where the earlier value is non-empty, marks the statuses as mixed.
				if (isSameStatus && latestStatus.FormStatusHistory != null)
				{
					if (!string.IsNullOrEmpty(latestStatus.FormStatusHistory.FormStatus?.Title) &&
						latestStatus.FormStatusHistory.FormStatus.Title != formCurStatus.Title ||
						!string.IsNullOrEmpty(latestStatus.FormStatusHistory.FormStatus?.Color) &&
						latestStatus.FormStatusHistory.FormStatus.Color != formCurStatus.Color)
						isSameStatus = false;
				}

				if (latestStatus.FormStatusHistory == null || IsAfter(formStatus, latestStatus.FormStatusHistory))
				{
					latestStatus.Form = formEntity;
					latestStatus.FormStatusHistory = formStatus;
				}

				if (formCurStatus.IsPassed && formCurStatus.IsTerminal)
					continue;

				if (lastNonFinishedStatus.FormStatusHistory != null && !IsAfter(formStatus, lastNonFinishedStatus.FormStatusHistory))
					continue;

				lastNonFinishedStatus.Form = formEntity;
				lastNonFinishedStatus.FormStatusHistory = formStatus;
				lastNonFinishedStatus.IsInitial = isInitialForm;
			}

			// Precedence: a status shared by all forms wins; then an unfinished form with exactly
			// one history entry, returned without its form; then the newest unfinished form
			// together with its form; then the newest status overall.
			if (isSameStatus && latestStatus.FormStatusHistory != null)
				return new VirtualProcessStatus(latestStatus.FormStatusHistory, null);

			if (lastNonFinishedStatus.IsInitial == true && lastNonFinishedStatus.FormStatusHistory != null)
				return new VirtualProcessStatus(lastNonFinishedStatus.FormStatusHistory, null);

			if (lastNonFinishedStatus.Form != null && lastNonFinishedStatus.FormStatusHistory != null)
				return new VirtualProcessStatus(lastNonFinishedStatus.FormStatusHistory, lastNonFinishedStatus.Form);

			if (latestStatus.Form != null && latestStatus.FormStatusHistory != null)
				return new VirtualProcessStatus(latestStatus.FormStatusHistory, latestStatus.Form);

			return new VirtualProcessStatus(null, null);
		}

		/// <summary>
		/// Orders by received date, with a missing date counting as latest, and by creation date on
		/// a tie; for example, an h1 with no received date is after any h2 that has one.
		/// </summary>
		private static bool IsAfter(RealmFormStatusHistory h1, RealmFormStatusHistory h2)
		{
			var h1ReceivedDate = h1.ReceivedDate ?? DateTimeOffset.MaxValue;
			var h2ReceivedDate = h2.ReceivedDate ?? DateTimeOffset.MaxValue;

			if (h1ReceivedDate != h2ReceivedDate)
				return h1ReceivedDate > h2ReceivedDate;
			return h1.CreatedDate > h2.CreatedDate;
		}

		/// <summary>
		/// Kept in local variables, so setting a property updates that local in place.
		/// </summary>
		private struct FormStatusWrapper
		{
			public RealmForm Form { get; set; }
			public RealmFormStatusHistory FormStatusHistory { get; set; }
			public bool? IsInitial { get; set; }
		}
	}
}

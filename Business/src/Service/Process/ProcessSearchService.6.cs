/*
 * Narrows process search results by conditions on form field values. For each predicate filter it
 * loads the history rows for one field template, can add placeholder rows for forms with no
 * history for that field, and keeps the newest row per form. It then converts that row's value to
 * the filter's type and applies the supplied lambda, plus an optional metadata check. The process
 * ids that pass each filter are intersected, so a process must satisfy every predicate.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using Business.Contract.Model.Process;
using Business.Contract.Service.Process;
using Business.Contract.Service.Search;
using Business.Service.Search;
using Common.Extension;
using Data.RealmDatabase.Model.Process;
using Data.RealmDatabase.Query;
using Newtonsoft.Json.Linq;
using Realms;
using Data.RealmDatabase.Model.Form.Field;
using Data.RealmDatabase.Model.Form;

namespace Business.Service.Process
{
	internal partial class ProcessSearchService : IProcessSearchService, IRealmSearchService<RealmProcess, IProcess>
	{
		/// <summary>
		/// Returns null when there are no predicate filters, meaning no constraint, which differs
		/// from an empty set meaning nothing matched. Each evaluated filter is removed from the
		/// caller's list.
		/// </summary>
		private HashSet<string> EvaluatePredicateFieldDataFilters(Realm projectRealm, IList<IAttributeFilter<IProcess>> attributeFilters, IList<ILinkedEntityAttributeFilter> linkedAttributeFilters, IList<ILinkedEntityAttributeFilter> linkedHistoryAttributeFilters, IList<IUnaryFieldDataConditionFilter> unaryFieldDataConditionFilters, IList<IPredicateFieldDataConditionFilter> predicateFieldDataConditionFilters, HashSet<string> matchingEntityIds)
		{
			if (!predicateFieldDataConditionFilters.Any())
			{
				return null;
			}
			HashSet<string> matchingIds = null;
			// Loops over a copy made by ToList, so removing items from the original list inside
			// the loop does not break the enumeration.
			foreach (var predicateFieldDataCondition in predicateFieldDataConditionFilters.ToList())
			{
				//the predicate has been evaluated, so remove it from the list of filters
				predicateFieldDataConditionFilters.Remove(predicateFieldDataCondition);
				//the field we are targeting
				var fieldIdentifier = predicateFieldDataCondition.FieldIdentifier;
				//getting fields data relative to field we are targeting
				var fieldHistoryQuery = new ExtendedRealmQuery<RealmFormFieldHistory>(projectRealm)
					.Where(h => h.Form.FormTemplate.Code == fieldIdentifier.EntityTemplateCode
											 && h.FormFieldTemplate.VersionReference == fieldIdentifier.VersionReference);

				var formFieldsHistory = fieldHistoryQuery.ToList();
				//for checking emptyness or null values, a little bit difficult, we neeed to collect fieldhistoryv alues, and possible fields where fieldhistory is not avaialble
				//Since realm doesnt support "auto complete" entries with objects unsaved against foreign key objects, we can have a look in 
				//particular situations where fields history doesnt exists, and fields will be empty
				if (predicateFieldDataCondition.EvaluateForEmptyValue)
				{
					// Every form of the template gets a placeholder row with null Id and null
					// Value, even if it already has real history. The ordering below ranks real
					// rows first.
					var possibleFormWithEmptyFieldValues = new ExtendedRealmQuery<RealmForm>(projectRealm)
						.Where(f => f.FormTemplate.Code == fieldIdentifier.EntityTemplateCode)
						.ToList()
						.SelectMany(f => f.FormTemplate.FormFieldTemplates.Where(fft => fft.VersionReference == fieldIdentifier
							.VersionReference)
							.ToList()
							.Select(fft => new
							{Form = f, FormFieldTemplate = fft}))
						.Select(x => new RealmFormFieldHistory
						{
							Id = null,
							CreatedByUser = null,
							CreatedDate = DateTimeOffset.MinValue,
							CreatedByUserId = null,
							Form = x.Form,
							FormId = x.Form.Id,
							FormFieldTemplate = x.FormFieldTemplate,
							FormFieldTemplateId = x.FormFieldTemplate.Id,
							Meta = null,
							NeedSync = false,
							SyncedDate = DateTimeOffset.MinValue,
							Value = null,
							VersionReference = x.FormFieldTemplate.VersionReference
						});

					formFieldsHistory = formFieldsHistory.Concat(possibleFormWithEmptyFieldValues).ToList();
				}

				// Picks one row per form: real rows (Id not null) before placeholders, then the
				// latest ReceivedDate, with an unreceived row counted as MaxValue so it wins, then
				// the latest CreatedDate.
				var realmHistoricalFields = formFieldsHistory
					//grouping fields by the entity are they belongs to, ie: task
					.GroupBy(h => h.FormId)
					//selecting only one record per entity, and more particularly the latest
					.Select(g => g
					.OrderBy(h => h.Id == null).ThenByDescending(h => h.ReceivedDate ?? DateTimeOffset.MaxValue).ThenByDescending(h => h.CreatedDate)
					.FirstOrDefault());


				//Retrieving the conditition where the value must match (x => x > 25)
				//for comparison, attribute should not be empty
				var valuePredicateExpression = predicateFieldDataCondition.GenericValuePredicateExpression as LambdaExpression;
				// Each filter's lambda must take exactly one parameter of FieldValueType and
				// return bool; otherwise the whole search throws.
				if (valuePredicateExpression == null ||
					valuePredicateExpression.ReturnType != typeof(bool) ||
					valuePredicateExpression.Parameters.Count != 1 ||
					valuePredicateExpression.Parameters[0].Type != predicateFieldDataCondition.FieldValueType)
				{
					throw new Exception(
						"Incorrect predicate expression. It should be a lambda expression Func<TValue,bool>");
				}

				var valuePredicateCompiledLambda = valuePredicateExpression.Compile();

				// The metadata predicate is optional; when null, only the value predicate decides.
				Func<string, bool> metaDataPredicateCompiledLambda =
					predicateFieldDataCondition.MetaDataPredicateExpression?.Compile();

				if (!predicateFieldDataCondition.EvaluateForEmptyValue)
				{
					// Runs after the newest row is chosen, so a form whose latest value is empty
					// is dropped rather than falling back to an older value. Placeholders are
					// dropped too, since their Value is null.
					realmHistoricalFields = realmHistoricalFields.Where(h => !string.IsNullOrEmpty(h.Value));
				}

				var processesWithMatchingFieldValue = new HashSet<string>(realmHistoricalFields
					.Where(h =>
					{
						object convertedValue = null;

						// Dates and times are read from the Meta JSON, not from Value, so a row
						// without Meta never matches.
						if ((predicateFieldDataCondition.FieldValueType == typeof(DateTime) ||
						     predicateFieldDataCondition.FieldValueType == typeof(TimeSpan)) &&
						    string.IsNullOrEmpty(h.Meta))
						{
							return false;
						}
						else if (predicateFieldDataCondition.FieldValueType == typeof(DateTime))
						{
							// The "date" entry is parsed first and the optional "time" entry is
							// added as an offset; a time of 08:30 gives that day at 08:30.
							var meta = JObject.Parse(h.Meta);

							var date = meta["date"]?.ToString();
							var time = meta["time"]?.ToString();

							var dateTime = DateTime.Parse(date);

							if (!string.IsNullOrEmpty(time))
							{
								dateTime = dateTime.Add(TimeSpan.Parse(time));
							}

							convertedValue = dateTime;
						}
						else if (predicateFieldDataCondition.FieldValueType == typeof(TimeSpan))
						{
							var meta = JObject.Parse(h.Meta);

							var time = TimeSpan.Parse(meta["time"]?.ToString());

							convertedValue = time;
						}
						else
						{
							try
							{
								// A failed conversion is logged and counts as no match. A null
								// Value becomes null for reference types such as string, so the
								// predicate then receives null.
								convertedValue =
									Convert.ChangeType(h.Value, predicateFieldDataCondition.FieldValueType);
							}
							catch (Exception e)
							{
								_logger.Error(e);

								return false;
							}
						}

						// DynamicInvoke is needed because the lambda is only typed as
						// LambdaExpression; the bool cast relies on the ReturnType check above.
						var internalValueRequestMathesPredicate =
							(bool)valuePredicateCompiledLambda.DynamicInvoke(convertedValue);

						// The metadata check only runs when the value already matched, and it
						// receives the raw Meta string.
						if (internalValueRequestMathesPredicate && metaDataPredicateCompiledLambda != null)
						{
							internalValueRequestMathesPredicate &=
								metaDataPredicateCompiledLambda.Invoke(h.Meta);
						}

						return internalValueRequestMathesPredicate;
					})
					.Select(h => h?.Form.ProcessId)
					.Where(i => i != null)
					.ToList());

				// The first filter seeds the set and later ones intersect it: if A matches {p1,p2}
				// and B matches {p2,p3}, the result is {p2}.
				if (matchingIds == null)
				{
					matchingIds = new HashSet<string>(processesWithMatchingFieldValue);
				}
				else
				{
					matchingIds.RemoveWhere(id => !processesWithMatchingFieldValue.Contains(id));
				}
			}

			return matchingIds;
		}
	}
}

/*
 * Turns a field-data filter view model into conditions on a search filter builder for entities of
 * type TEntity. ComposeFilterBuilder walks each selected value set and groups its conditions by
 * template code, field id, version reference and operator. Each group then adds a single condition
 * whose predicate ORs together the values of every condition in that group. Link fields are
 * filtered only through their JSON metadata, which is checked for linked items. The builder
 * returned by each call is passed into the next, so conditions pile up on one builder that the
 * caller gets back at the end.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using Business.Contract.Model;
using Business.Contract.Service.Search;
using Common.Collection;
using Common.Contract.Logger;
using Common.Extension;
using Common.Query;
using Humanizer;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Presentation.Extension.Entity.Common;
using Presentation.ViewModel.Common;
using Presentation.ViewModel.UnifiedSearch.Filter.FieldData;
using Presentation.ViewModel.UnifiedSearch.Filter.FieldData.ValueEditor;
using Common.Contract.Converter;
using BusinessPassFailNa = Business.Contract.Model.Common.PassFailNa;

namespace Presentation.Implementation.Presentation.ViewModel.UnifiedSearch.FieldData
{
    /// <summary>
    /// Holds no per-search state: the two injected dependencies are its only fields, so one
    /// instance can compose filters for any number of searches.
    /// </summary>
    public class FieldDataFilterBuilderComposer<TEntity> where TEntity : IEntity
    {
        /// <summary>
        /// Used only inside the metadata predicates: it records JSON parsing failures, which are
        /// then treated as non-matching, or for link fields as "no links".
        /// </summary>
        private readonly ILogger _logger;
        /// <summary>
        /// Turns a business PassFailNa value into the raw string stored in field data, so Equal
        /// filters can compare against what is actually persisted.
        /// </summary>
        private readonly IEnumConverter<BusinessPassFailNa> _passFailNaEnumConverter;

        /// <summary>
        /// Both dependencies are checked with AssertNotNull before they are stored.
        /// </summary>
        public FieldDataFilterBuilderComposer(ILogger logger, IEnumConverter<BusinessPassFailNa> passFailNaEnumConverter)
        {
            logger.AssertNotNull(nameof(logger));
            passFailNaEnumConverter.AssertNotNull(nameof(passFailNaEnumConverter));
            _logger = logger;
            _passFailNaEnumConverter = passFailNaEnumConverter;
        }

        /// <summary>
        /// Returns the builder with one condition added per distinct (template code, field,
        /// version, operator) group across all selected value sets. A group whose editors hold no
        /// usable value adds nothing. The method throws if a group's editors are of a type its
        /// operator cannot handle.
        /// </summary>
        public ISearchWithFieldFilterBuilder<TEntity> ComposeFilterBuilder(FieldDataFilterViewModel fieldDataConditionFilter,
            ISearchWithFieldFilterBuilder<TEntity> filterBuilder)
        {
            // Nothing was selected, so the caller's builder comes back untouched rather than with
            // a filter that matches nothing.
            if (!fieldDataConditionFilter.SelectedValues.Any()) return filterBuilder;
            // Each selected value set carries its own template code, so the same field id under
            // two templates ends up in separate groups.
            foreach (var conditionBuilderVM in fieldDataConditionFilter.SelectedValues)
            {
                // Wraps each condition with the key used for grouping. Example: "Status Equal
                // Open" and "Status Equal Closed" on the same field and version fall into one
                // group, whose values are both conditions, and later become Status == Open ||
                // Status == Closed. "Status Equal Open" and "Status NotEmpty" stay in two separate
                // groups.
                var conditionFields = conditionBuilderVM.FieldDataConditions
                    .Select(condition => new FieldConditionWrapper
                    {
                        FieldIdentifier = new FieldIdentifier
                            {EntityTemplateCode = conditionBuilderVM.TemplateCode, FieldId = condition.FieldTemplate.Id, VersionReference = condition.FieldTemplate.VersionReference},
                        FieldDataOperator = condition.FieldDataOperator.Operator,
                        ConditionViewModel = condition
                    })
                    .GroupBy(c => c, new FieldConditionWrapperEqualityComparer()).Select(group => new Grouping<FieldConditionWrapper, FieldDataConditionViewModel>
                    {
                        Key = group.Key,
                        Values = group.Select(g => g.ConditionViewModel).ToList()
                    }).ToList();

                // Each group's key is the wrapper of one of its conditions, and its values are all
                // of the condition view models that compared equal to it.
                foreach (var group in conditionFields)
                {
                    var field = group.Key;
                    var fieldIdentifier = field.FieldIdentifier;
                    var fieldDataOperator = field.FieldDataOperator;
                    // Collects the value editor of every condition in the group. The type of these
                    // editors, not the field type, decides which predicate branch a Compose method
                    // takes.
                    var valueEditorViewModels = group.Select(g => g.ValueEditorViewModel).ToList();
                    
                    // The field type is read from the key's condition only, which is enough
                    // because every condition in the group shares the same field id. Link fields
                    // ignore the editor values entirely; only the operator counts.
                    if (field.ConditionViewModel.FieldTemplate.FieldType == FieldType.Link)
                    {
                        filterBuilder = ComposeLinkField(fieldIdentifier, fieldDataOperator, filterBuilder);
                    }
                    else
                    {
                        // Any operator missing from this switch falls through and adds no
                        // condition for the group.
                        switch (fieldDataOperator)
                        {
                            case FieldDataOperator.Empty:
                                filterBuilder = ComposeEmptyOperator(fieldIdentifier, filterBuilder);
                                break;
                            case FieldDataOperator.NotEmpty:
                                filterBuilder = ComposeNotEmptyOperator(fieldIdentifier, filterBuilder);
                                break;
                            case FieldDataOperator.Equal:
                                filterBuilder = ComposeEqualOperator(fieldIdentifier, valueEditorViewModels, filterBuilder);
                                break;
                            case FieldDataOperator.Contain:
                                filterBuilder = ComposeContainOperator(fieldIdentifier, valueEditorViewModels, filterBuilder);
                                break;
                            case FieldDataOperator.GreaterThan:
                                filterBuilder = ComposeGreaterThanOperator(fieldIdentifier, valueEditorViewModels, filterBuilder);
                                break;
                            case FieldDataOperator.GreaterThanOrEqual:
                                filterBuilder = ComposeGreaterThanOrEqualOperator(fieldIdentifier, valueEditorViewModels, filterBuilder);
                                break;
                            case FieldDataOperator.LessThan:
                                filterBuilder = ComposeLessThanOperator(fieldIdentifier, valueEditorViewModels, filterBuilder);
                                break;
                            case FieldDataOperator.LessThanOrEqual:
                                filterBuilder = ComposeLessThanOrEqualOperator(fieldIdentifier, valueEditorViewModels, filterBuilder);
                                break;
                        }
                    }
                }
            }

            return filterBuilder;
        }

        /// <summary>
        /// A unary condition needs no value editors: the builder is told only that the field must
        /// be empty.
        /// </summary>
        private ISearchWithFieldFilterBuilder<TEntity> ComposeEmptyOperator(FieldIdentifier fieldIdentifier,
            ISearchWithFieldFilterBuilder<TEntity> filterBuilder)
        {
            return filterBuilder.AddFieldDataConditionFilter(fieldIdentifier, UnaryOperator.Empty);
        }

        /// <summary>
        /// Same as the Empty case with the opposite unary operator: no editor values are read.
        /// </summary>
        private ISearchWithFieldFilterBuilder<TEntity> ComposeNotEmptyOperator(FieldIdentifier fieldIdentifier,
            ISearchWithFieldFilterBuilder<TEntity> filterBuilder)
        {
            return filterBuilder.AddFieldDataConditionFilter(fieldIdentifier, UnaryOperator.NotEmpty);
        }

        /// <summary>
        /// Picks the first editor kind that occurs, in the order integer, decimal, date, time,
        /// date-time, and builds "field &lt; any entered value" from it. Editors of other kinds in
        /// the same group are ignored. Example: bounds 5 and 10 give v &lt; 5 || v &lt; 10, which
        /// in effect is v &lt; 10, the largest bound.
        /// </summary>
        private ISearchWithFieldFilterBuilder<TEntity> ComposeLessThanOperator(FieldIdentifier fieldIdentifier,
            IList<ValueEditorViewModel> valueEditorViewModels, ISearchWithFieldFilterBuilder<TEntity> filterBuilder)
        {
            // The list is checked before the OfType-style filtering below enumerates it.
            valueEditorViewModels.AssertNotNull(nameof(valueEditorViewModels));
            // Only the presence of at least one integer editor matters here. Once found, this
            // branch returns, so later kinds are never examined.
            var integerEditorViewModels = valueEditorViewModels.Where(v => v is IntegerValueEditorViewModel).Cast<IntegerValueEditorViewModel>().ToList();

            if (integerEditorViewModels.Any())
            {
                // Editors left blank are dropped. If all are blank the builder comes back
                // unchanged, so an empty input does not turn into a filter that matches nothing.
                var filledIntegerEditorViewModels = integerEditorViewModels.Where(e => e.Value != null).ToList();
                if (!filledIntegerEditorViewModels.Any()) return filterBuilder;
                
                // False is the neutral starting point for OR, so after the loop the predicate is
                // exactly the disjunction of the entered bounds, and at least one bound is always
                // present.
                Expression<Func<long, bool>> predicate = PredicateBuilder.False<long>();
                foreach (var integerEditorViewModel in filledIntegerEditorViewModels)
                {
                    // The unwrapped value goes into a local that the expression captures, so each
                    // OR term keeps its own bound.
                    var integerEditorViewModelValue = integerEditorViewModel.Value.Value;
                    predicate = predicate.Or(v => v < integerEditorViewModelValue);
                }

                return filterBuilder.AddFieldDataConditionFilter(fieldIdentifier, predicate);
            }

            // Decimal editors are compared as double against the field value.
            var decimalEditorViewModels = valueEditorViewModels.Where(v => v is DecimalValueEditorViewModel).Cast<DecimalValueEditorViewModel>().ToList();
            if (decimalEditorViewModels.Any())
            {
                var filledDecimalEditorViewModels = decimalEditorViewModels.Where(e => e.Value != null).ToList();
                if (!filledDecimalEditorViewModels.Any()) return filterBuilder;

                Expression<Func<double, bool>> predicate = PredicateBuilder.False<double>();
                foreach (var decimalEditorViewModel in filledDecimalEditorViewModels)
                {
                    var decimalEditorViewModelValue = decimalEditorViewModel.Value.Value;
                    predicate = predicate.Or(v => v < decimalEditorViewModelValue);
                }

                return filterBuilder.AddFieldDataConditionFilter(fieldIdentifier, predicate);
            }
            
            // Date and date-time editors keep their value on PropertyContainer, not on the editor
            // itself, so the blank check reads PropertyContainer.Value.
            var dateEditorViewModels = valueEditorViewModels.Where(v => v is DateValueEditorViewModel).Cast<DateValueEditorViewModel>().ToList();
            if (dateEditorViewModels.Any())
            {
                var filledDateEditorViewModels = dateEditorViewModels.Where(e => e.PropertyContainer.Value != null).ToList();
                if (!filledDateEditorViewModels.Any()) return filterBuilder;
                
                Expression<Func<DateTime, bool>> datePredicate = PredicateBuilder.False<DateTime>();
                foreach (var dateEditorViewModel in filledDateEditorViewModels)
                {
                    var dateEditorViewModelValue = dateEditorViewModel.PropertyContainer.Value.Value;
                    datePredicate = datePredicate.Or(v => v < dateEditorViewModelValue);

                }
                return filterBuilder.AddFieldDataConditionFilter(fieldIdentifier, datePredicate);
            }

            // Time-of-day values are compared as TimeSpan. Example: 09:30 becomes v < 09:30:00
            // against the stored time.
            var timeOnlyEditorViewModels = valueEditorViewModels.Where(v => v is TimeValueEditorViewModel).Cast<TimeValueEditorViewModel>().ToList();
            if (timeOnlyEditorViewModels.Any())
            {
                var filledDateTimeEditorViewModels = timeOnlyEditorViewModels.Where(e => e.PropertyContainer.Value != null).ToList();
                if (!filledDateTimeEditorViewModels.Any()) return filterBuilder;
                
                Expression<Func<TimeSpan, bool>> timePredicate = PredicateBuilder.False<TimeSpan>();
                foreach (var timeEditorViewModel in filledDateTimeEditorViewModels)
                {
                    var time = timeEditorViewModel.PropertyContainer.Value.Value;
                    timePredicate = timePredicate.Or(v => v < time);                        
                }

                return filterBuilder.AddFieldDataConditionFilter(fieldIdentifier, timePredicate);
            }
            
            // Comes after the date branch, so a group mixing date and date-time editors uses only
            // the date editors.
            var dateTimeEditorViewModels = valueEditorViewModels.Where(v => v is DateTimeValueEditorViewModel).Cast<DateTimeValueEditorViewModel>().ToList();
            if (dateTimeEditorViewModels.Any())
            {
                var filledDateTimeEditorViewModels = dateTimeEditorViewModels.Where(e => e.PropertyContainer.Value != null).ToList();
                if (!filledDateTimeEditorViewModels.Any()) return filterBuilder;
                
                Expression<Func<DateTime, bool>> datePredicate = PredicateBuilder.False<DateTime>();
                foreach (var dateTimeEditorViewModel in filledDateTimeEditorViewModels)
                {
                    var dateTimeEditorViewModelValue = dateTimeEditorViewModel.PropertyContainer.Value.Value;
                    datePredicate = datePredicate.Or(v => v < dateTimeEditorViewModelValue);
                }
                return filterBuilder.AddFieldDataConditionFilter(fieldIdentifier, datePredicate);
            }
            
            // Reached when no editor in the list matches one of the five comparable kinds, and
            // also when the list is empty.
            throw new Exception("Impossible to use a LessThan operator, with a " + valueEditorViewModels.GetType().Name);
        }

        /// <summary>
        /// Same structure and order of editor kinds as ComposeLessThanOperator, with &lt;= instead
        /// of &lt;. Example: bounds 3 and 7 give v &lt;= 3 || v &lt;= 7, so 7 is included.
        /// </summary>
        private ISearchWithFieldFilterBuilder<TEntity> ComposeLessThanOrEqualOperator(FieldIdentifier fieldIdentifier,
            IList<ValueEditorViewModel> valueEditorViewModels, ISearchWithFieldFilterBuilder<TEntity> filterBuilder)
        {
            valueEditorViewModels.AssertNotNull(nameof(valueEditorViewModels));
            var integerEditorViewModels = valueEditorViewModels.Where(v => v is IntegerValueEditorViewModel).Cast<IntegerValueEditorViewModel>().ToList();

            if (integerEditorViewModels.Any())
            {
                var filledIntegerEditorViewModels = integerEditorViewModels.Where(e => e.Value != null).ToList();
                if (!filledIntegerEditorViewModels.Any()) return filterBuilder;
                
                Expression<Func<long, bool>> predicate = PredicateBuilder.False<long>();
                foreach (var integerEditorViewModel in filledIntegerEditorViewModels)
                {
                    var integerEditorViewModelValue = integerEditorViewModel.Value.Value;
                    predicate = predicate.Or(v => v <= integerEditorViewModelValue);
                }

                return filterBuilder.AddFieldDataConditionFilter(fieldIdentifier, predicate);
            }

            var decimalEditorViewModels = valueEditorViewModels.Where(v => v is DecimalValueEditorViewModel).Cast<DecimalValueEditorViewModel>().ToList();
            if (decimalEditorViewModels.Any())
            {
                var filledDecimalEditorViewModels = decimalEditorViewModels.Where(e => e.Value != null).ToList();
                if (!filledDecimalEditorViewModels.Any()) return filterBuilder;

                Expression<Func<double, bool>> predicate = PredicateBuilder.False<double>();
                foreach (var decimalEditorViewModel in filledDecimalEditorViewModels)
                {
                    var decimalEditorViewModelValue = decimalEditorViewModel.Value.Value;
                    predicate = predicate.Or(v => v <= decimalEditorViewModelValue);
                }

                return filterBuilder.AddFieldDataConditionFilter(fieldIdentifier, predicate);
            }
            
            var dateEditorViewModels = valueEditorViewModels.Where(v => v is DateValueEditorViewModel).Cast<DateValueEditorViewModel>().ToList();
            if (dateEditorViewModels.Any())
            {
                var filledDateEditorViewModels = dateEditorViewModels.Where(e => e.PropertyContainer.Value != null).ToList();
                if (!filledDateEditorViewModels.Any()) return filterBuilder;
                
                Expression<Func<DateTime, bool>> datePredicate = PredicateBuilder.False<DateTime>();
                foreach (var dateEditorViewModel in filledDateEditorViewModels)
                {
                    var dateEditorViewModelValue = dateEditorViewModel.PropertyContainer.Value.Value;
                    datePredicate = datePredicate.Or(v => v <= dateEditorViewModelValue);

                }
                return filterBuilder.AddFieldDataConditionFilter(fieldIdentifier, datePredicate);
            }
            
            var timeOnlyEditorViewModels = valueEditorViewModels.Where(v => v is TimeValueEditorViewModel).Cast<TimeValueEditorViewModel>().ToList();
            if (timeOnlyEditorViewModels.Any())
            {
                var filledDateTimeEditorViewModels = timeOnlyEditorViewModels.Where(e => e.PropertyContainer.Value != null).ToList();
                if (!filledDateTimeEditorViewModels.Any()) return filterBuilder;
                
                Expression<Func<TimeSpan, bool>> timePredicate = PredicateBuilder.False<TimeSpan>();
                foreach (var timeEditorViewModel in filledDateTimeEditorViewModels)
                {
                    var time = timeEditorViewModel.PropertyContainer.Value.Value;
                    timePredicate = timePredicate.Or(v => v <= time);                        
                }

                return filterBuilder.AddFieldDataConditionFilter(fieldIdentifier, timePredicate);
            }
            
            var dateTimeEditorViewModels = valueEditorViewModels.Where(v => v is DateTimeValueEditorViewModel).Cast<DateTimeValueEditorViewModel>().ToList();
            if (dateTimeEditorViewModels.Any())
            {
                var filledDateTimeEditorViewModels = dateTimeEditorViewModels.Where(e => e.PropertyContainer.Value != null).ToList();
                if (!filledDateTimeEditorViewModels.Any()) return filterBuilder;
                
                Expression<Func<DateTime, bool>> datePredicate = PredicateBuilder.False<DateTime>();
                foreach (var dateTimeEditorViewModel in filledDateTimeEditorViewModels)
                {
                    var dateTimeEditorViewModelValue = dateTimeEditorViewModel.PropertyContainer.Value.Value;
                    datePredicate = datePredicate.Or(v => v <= dateTimeEditorViewModelValue);
                }
                return filterBuilder.AddFieldDataConditionFilter(fieldIdentifier, datePredicate);
            }
            
            throw new Exception("Impossible to use a LessThanOrEqual operator, with a " + valueEditorViewModels.GetType().Name);
        }

        /// <summary>
        /// Tries the editor kinds in a fixed order (text, integer, decimal, date, time, date-time,
        /// PassFailNa, checkbox, user list, team list, list, static picker), and the first kind
        /// present decides the whole predicate. Multiple values in a group are ORed, so Equal
        /// across several conditions means "equals any of them".
        /// </summary>
        private ISearchWithFieldFilterBuilder<TEntity> ComposeEqualOperator(FieldIdentifier fieldIdentifier,
            IList<ValueEditorViewModel> valueEditorViewModels, ISearchWithFieldFilterBuilder<TEntity> filterBuilder)
        {
            valueEditorViewModels.AssertNotNull(nameof(valueEditorViewModels));
            // Unlike the numeric branches, text editors are not filtered for blanks: a blank text
            // value is a real choice that means "field has no value".
            var textEditorViewModels = valueEditorViewModels.Where(v => v is TextValueEditorViewModel).Cast<TextValueEditorViewModel>().ToList();
            if (textEditorViewModels.Any())
            {
                Expression<Func<string, bool>> predicate = PredicateBuilder.False<string>();
                var isNoneFieldValue = false;
                foreach (var textEditorViewModel in textEditorViewModels)
                {
                    // A null entry is turned into an empty string, so null and "" both select the
                    // empty-value branch below.
                    var textEditorViewModelValue = textEditorViewModel.Value ?? string.Empty;
                    if (string.IsNullOrEmpty(textEditorViewModelValue))
                    {
                        isNoneFieldValue = true;
                        // Matches both a missing stored value and an empty string, because either
                        // can represent an unset text field.
                        predicate = predicate.Or(v => v == null || v == string.Empty);
                    }
                    else
                    {
                        // Compares case-insensitively with invariant culture rules: "ABC" matches
                        // a stored "abc". The null check comes first so a null stored value is
                        // never dereferenced.
                        predicate = predicate.Or(v => v != null && v.Equals(textEditorViewModelValue, StringComparison.InvariantCultureIgnoreCase));
                    }
                }

                // evaluateForEmptyValue is true as soon as any value in the group is the empty
                // choice. Example: values "" and "x" give v == null || v == "" || v equals "x",
                // with the flag set.
                return filterBuilder.AddFieldDataConditionFilter(fieldIdentifier, predicate, evaluateForEmptyValue: isNoneFieldValue);
            }
            
            // Integer equality is exact, and blank integer editors are skipped in the same way as
            // in the range operators.
            var integerEditorViewModels = valueEditorViewModels.Where(v => v is IntegerValueEditorViewModel).Cast<IntegerValueEditorViewModel>().ToList();
            if (integerEditorViewModels.Any())
            {
                var filledIntegerEditorViewModels = integerEditorViewModels.Where(e => e.Value != null).ToList();
                if (!filledIntegerEditorViewModels.Any()) return filterBuilder;
                
                Expression<Func<long, bool>> predicate = PredicateBuilder.False<long>();
                foreach (var integerEditorViewModel in filledIntegerEditorViewModels)
                {
                    var integerEditorViewModelValue = integerEditorViewModel.Value.Value;
                    predicate = predicate.Or(v => v == integerEditorViewModelValue);
                }

                return filterBuilder.AddFieldDataConditionFilter(fieldIdentifier, predicate);
            }

            var decimalEditorViewModels = valueEditorViewModels.Where(v => v is DecimalValueEditorViewModel).Cast<DecimalValueEditorViewModel>().ToList();
            if (decimalEditorViewModels.Any())
            {
                var filledDecimalEditorViewModels = decimalEditorViewModels.Where(e => e.Value != null).ToList();
                if (!filledDecimalEditorViewModels.Any()) return filterBuilder;

                Expression<Func<double, bool>> predicate = PredicateBuilder.False<double>();
                foreach (var decimalEditorViewModel in filledDecimalEditorViewModels)
                {
                    var decimalEditorViewModelValue = decimalEditorViewModel.Value.Value;
                    // Uses a tolerance instead of ==, since doubles often differ in their last
                    // bits. Example: stored 2.000001 against 2 differs by 0.000001 < 0.00001 and
                    // matches, while 2.0001 does not.
                    predicate = predicate.Or(v => Math.Abs(v - decimalEditorViewModelValue) < 0.00001);
                }

                return filterBuilder.AddFieldDataConditionFilter(fieldIdentifier, predicate);
            }
            
            var dateEditorViewModels = valueEditorViewModels.Where(v => v is DateValueEditorViewModel).Cast<DateValueEditorViewModel>().ToList();
            if (dateEditorViewModels.Any())
            {
                var filledDateEditorViewModels = dateEditorViewModels.Where(e => e.PropertyContainer.Value != null).ToList();
                if (!filledDateEditorViewModels.Any()) return filterBuilder;
                
                Expression<Func<DateTime, bool>> predicate = PredicateBuilder.False<DateTime>();
                foreach (var dateEditorViewModel in filledDateEditorViewModels)
                {
                    var dateEditorViewModelValue = dateEditorViewModel.PropertyContainer.Value.Value;
                    // DateTime equality compares ticks, so a date only matches a stored value
                    // whose time part is exactly the same.
                    predicate = predicate.Or(v => v == dateEditorViewModelValue);
                }

                return filterBuilder.AddFieldDataConditionFilter(fieldIdentifier, predicate);
            }
            
            var timeEditorViewModels = valueEditorViewModels.Where(v => v is TimeValueEditorViewModel).Cast<TimeValueEditorViewModel>().ToList();
            if (timeEditorViewModels.Any())
            {
                var filledTimeEditorViewModels = timeEditorViewModels.Where(e => e.PropertyContainer.Value != null).ToList();
                if (!filledTimeEditorViewModels.Any()) return filterBuilder;
                
                Expression<Func<TimeSpan, bool>> predicate = PredicateBuilder.False<TimeSpan>();
                foreach (var timeEditorViewModel in filledTimeEditorViewModels)
                {
                    var timeEditorViewModelValue = timeEditorViewModel.PropertyContainer.Value.Value;
                    // TimeSpan equality is exact to the tick, so 09:30 does not match 09:30:01.
                    predicate = predicate.Or(v => v == timeEditorViewModelValue);                        
                }

                return filterBuilder.AddFieldDataConditionFilter(fieldIdentifier, predicate);
            }
            
            var dateTimeEditorViewModels = valueEditorViewModels.Where(v => v is DateTimeValueEditorViewModel).Cast<DateTimeValueEditorViewModel>().ToList();
            if (dateTimeEditorViewModels.Any())
            {
                var filledDateTimeEditorViewModels = dateTimeEditorViewModels.Where(e => e.PropertyContainer.Value != null).ToList();
                if (!filledDateTimeEditorViewModels.Any()) return filterBuilder;
                
                Expression<Func<DateTime, bool>> predicate = PredicateBuilder.False<DateTime>();
                foreach (var dateEditorViewModel in filledDateTimeEditorViewModels)
                {
                    var dateEditorViewModelValue = dateEditorViewModel.PropertyContainer.Value.Value;
                    // Exact tick comparison again, so date-time values must agree down to the
                    // sub-second part to match.
                    predicate = predicate.Or(v => v == dateEditorViewModelValue);
                }

                return filterBuilder.AddFieldDataConditionFilter(fieldIdentifier, predicate);
            }
            
            // PassFailNa editors are matched on the stored string, not on the enum, so each
            // selection is first turned into its raw text.
            var passFailNaValueEditorViewModels = valueEditorViewModels.Where(v => v is PassFailNaValueEditorViewModel).Cast<PassFailNaValueEditorViewModel>().ToList();
            if (passFailNaValueEditorViewModels.Any())
            {
                Expression<Func<string, bool>> predicate = PredicateBuilder.False<string>();
                var isNoneFieldValue = false;
                foreach (var passFailNaEditorViewModel in passFailNaValueEditorViewModels)
                {
                    // Both the None member and Unknown, the default value of a field that was
                    // never set, count as "no answer".
                    if (passFailNaEditorViewModel.Value == PassFailNa.None || passFailNaEditorViewModel.Value == PassFailNa.Unknown)
                    {
                        isNoneFieldValue = true;
                        predicate = predicate.Or(v => v == null || v == string.Empty);
                    }
                    else
                    {
                        // Converts through the business enum so the string matches the persisted
                        // form produced by the same converter.
                        var rawValue = _passFailNaEnumConverter.ToString(passFailNaEditorViewModel.Value.ToBusinessEnumType());
                        // Same null-guarded, case-insensitive comparison as the text branch.
                        predicate = predicate.Or(v => v != null && v.Equals(rawValue, StringComparison.InvariantCultureIgnoreCase));
                    }
                }

                // The flag is set when None or Unknown was among the selections, so records with
                // no answer can be considered.
                return filterBuilder.AddFieldDataConditionFilter(fieldIdentifier, predicate, evaluateForEmptyValue: isNoneFieldValue);
            }
            
            // A checkbox is stored as text: any non-empty value counts as checked and null or
            // empty as unchecked.
            var checkboxValueEditorViewModels = valueEditorViewModels.Where(v => v is CheckboxValueEditorViewModel).Cast<CheckboxValueEditorViewModel>().ToList();
            if (checkboxValueEditorViewModels.Any())
            {
                Expression<Func<string, bool>> predicate = PredicateBuilder.False<string>();
                var isNoneFieldValue = false;
                foreach (var checkboxValueEditorViewModel in checkboxValueEditorViewModels)
                {
                    // Checked selects non-empty values. If both checked and unchecked editors are
                    // present, the OR of the two terms matches every record.
                    if (checkboxValueEditorViewModel.IsChecked)
                    {
                        predicate = predicate.Or(v => v != null && v != string.Empty);
                    }
                    else
                    {
                        // Unchecked looks for a missing or empty value, so the flag is set, just
                        // as for the other "no value" choices.
                        isNoneFieldValue = true;
                        predicate = predicate.Or(v => v == null || v == string.Empty);
                    }
                }

                return filterBuilder.AddFieldDataConditionFilter(fieldIdentifier, predicate, evaluateForEmptyValue: isNoneFieldValue);
            }
            
            // User fields are matched on their JSON metadata, not on the displayed value.
            var userListValueEditorViewModels = valueEditorViewModels.Where(v => v is UserListValueEditorViewModel).Cast<UserListValueEditorViewModel>().ToList();
            if (userListValueEditorViewModels.Any())
            {
                // Blank user pickers are dropped. If none remain the builder is returned
                // unchanged.
                var filledUserEditorViewModels = userListValueEditorViewModels.Where(e => e.PropertyContainer.User != null).ToList();
                if (!filledUserEditorViewModels.Any()) return filterBuilder;
                // A set gives constant-time lookups for each record's metadata. The default
                // comparer is ordinal and case-sensitive, so ids must match exactly.
                var userIds = new HashSet<string>(filledUserEditorViewModels.Select(e => e.PropertyContainer.User.Value.Id));
                // Runs once per record's metadata string. A missing or empty "userId" gives false.
                // Example: {"userId":"u1"} matches when u1 was picked.
                Func<string, bool> metaDataPredicate = m =>
                {
                    try
                    {
                        dynamic meta = JsonConvert.DeserializeObject(m);
                        var userId = meta["userId"]?.ToString();
                        if (!string.IsNullOrEmpty(userId))
                        {
                            return userIds.Contains(userId);
                        }
                        return false;
                    }
                    catch (Exception e)
                    {
                        // Metadata that cannot be parsed is logged and the record is excluded, so
                        // a single bad record does not abort the search.
                        _logger.Error(e);
                        return false;
                    }
                };
                // The value predicate accepts everything, so the metadata predicate alone decides
                // whether a record matches.
                return filterBuilder.AddFieldDataConditionFilter<string>(fieldIdentifier, _ => true, m => metaDataPredicate(m));
            }
            
            // Mirrors the user-list branch, but reads "teamId" from the metadata and compares it
            // with the picked team ids.
            var teamListValueEditorViewModels = valueEditorViewModels.Where(v => v is TeamListValueEditorViewModel).Cast<TeamListValueEditorViewModel>().ToList();
            if (teamListValueEditorViewModels.Any())
            {
                var filledTeamEditorViewModels = teamListValueEditorViewModels.Where(e => e.PropertyContainer.Team != null).ToList();
                if (!filledTeamEditorViewModels.Any()) return filterBuilder;
                // Ids are collected with the default ordinal comparer, exactly as for users.
                var teamIds = new HashSet<string>(filledTeamEditorViewModels.Select(e => e.PropertyContainer.Team.Value.Id));
                Func<string, bool> metaDataPredicate = m =>
                {
                    try
                    {
                        dynamic meta = JsonConvert.DeserializeObject(m);
                        // A missing key gives null, which the null-conditional turns into null,
                        // and the check below then rejects the record.
                        var teamId = meta["teamId"]?.ToString();
                        if (!string.IsNullOrEmpty(teamId))
                        {
                            return teamIds.Contains(teamId);
                        }
                        return false;
                    }
                    catch (Exception e)
                    {
                        _logger.Error(e);
                        return false;
                    }
                };
                return filterBuilder.AddFieldDataConditionFilter<string>(fieldIdentifier, _ => true, m => metaDataPredicate(m));
            }
            
            // List fields store the chosen item path in metadata under "items", and that path is
            // compared with each picked preset's value path.
            var listValueEditorViewModels = valueEditorViewModels.Where(v => v is ListValueEditorViewModel).Cast<ListValueEditorViewModel>().ToList();
            if (listValueEditorViewModels.Any())
            {
                var filledListEditorViewModels = listValueEditorViewModels.Where(e => e.PropertyContainer.Preset != null).ToList();
                if (!filledListEditorViewModels.Any()) return filterBuilder;
                // One path per filled editor. A record matches if its stored path equals any one
                // of them.
                var valuePath = filledListEditorViewModels.Select(e => e.PropertyContainer.Preset.Value.ValuePath).ToList();
                Func<string, bool> metaDataPredicate = m =>
                {
                    try
                    {
                        dynamic meta = JsonConvert.DeserializeObject(m);
                        // If "items" is missing or not an array, the cast yields null and the
                        // record is rejected.
                        IEnumerable<string> items = (meta["items"] as JArray)?.Values<string>();
                        // SequenceEqual checks both order and length. Example: stored ["A","B"]
                        // matches path ["A","B"], but not ["B","A"] or ["A"].
                        return items != null && valuePath.Any(v => items.SequenceEqual(v));
                    }
                    catch (Exception e)
                    {
                        // Same policy as the other metadata branches: a parse error is logged and
                        // the record does not match.
                        _logger.Error(e);
                        return false;
                    }
                };
                // As with users and teams, value data is accepted as-is and the path comparison in
                // metadata decides.
                return filterBuilder.AddFieldDataConditionFilter<string>(fieldIdentifier, _ => true, m => metaDataPredicate(m));
            }
            
            // Static picker values are compared with plain string ==, which is ordinal and
            // case-sensitive, with no special handling of empty values and no
            // evaluateForEmptyValue flag.
            var staticValuePickerValueViewModels = valueEditorViewModels.Where(v => v is StaticValuePickerValueEditorViewModel).Cast<StaticValuePickerValueEditorViewModel>().ToList();
            if (staticValuePickerValueViewModels.Any())
            {
                Expression<Func<string, bool>> predicate = PredicateBuilder.False<string>();
                foreach (var staticValuePickerValueViewModel in staticValuePickerValueViewModels)
                {
                    var staticValue = staticValuePickerValueViewModel.Value;
                    predicate = predicate.Or(v => v == staticValue);
                }

                
                return filterBuilder.AddFieldDataConditionFilter(fieldIdentifier, predicate);
            }
            
            // Reached when none of the twelve editor kinds above occurs in the group, including
            // when the list is empty.
            throw new Exception("Impossible to use a Equal operator, with a " + valueEditorViewModels.GetType().Name);
        }

        /// <summary>
        /// Same order of editor kinds as ComposeLessThanOperator with &gt;. Bounds are ORed, so
        /// bounds 5 and 10 give v &gt; 5 || v &gt; 10, in effect v &gt; 5, the smallest bound.
        /// </summary>
        private ISearchWithFieldFilterBuilder<TEntity> ComposeGreaterThanOperator(FieldIdentifier fieldIdentifier,
            IList<ValueEditorViewModel> valueEditorViewModels, ISearchWithFieldFilterBuilder<TEntity> filterBuilder)
        {
            valueEditorViewModels.AssertNotNull(nameof(valueEditorViewModels));
            var integerEditorViewModels = valueEditorViewModels.Where(v => v is IntegerValueEditorViewModel).Cast<IntegerValueEditorViewModel>().ToList();

            if (integerEditorViewModels.Any())
            {
                var filledIntegerEditorViewModels = integerEditorViewModels.Where(e => e.Value != null).ToList();
                if (!filledIntegerEditorViewModels.Any()) return filterBuilder;
                
                Expression<Func<long, bool>> predicate = PredicateBuilder.False<long>();
                foreach (var integerEditorViewModel in filledIntegerEditorViewModels)
                {
                    var integerEditorViewModelValue = integerEditorViewModel.Value.Value;
                    predicate = predicate.Or(v => v > integerEditorViewModelValue);
                }

                return filterBuilder.AddFieldDataConditionFilter(fieldIdentifier, predicate);
            }

            var decimalEditorViewModels = valueEditorViewModels.Where(v => v is DecimalValueEditorViewModel).Cast<DecimalValueEditorViewModel>().ToList();
            if (decimalEditorViewModels.Any())
            {
                var filledDecimalEditorViewModels = decimalEditorViewModels.Where(e => e.Value != null).ToList();
                if (!filledDecimalEditorViewModels.Any()) return filterBuilder;

                Expression<Func<double, bool>> predicate = PredicateBuilder.False<double>();
                foreach (var decimalEditorViewModel in filledDecimalEditorViewModels)
                {
                    var decimalEditorViewModelValue = decimalEditorViewModel.Value.Value;
                    predicate = predicate.Or(v => v > decimalEditorViewModelValue);
                }

                return filterBuilder.AddFieldDataConditionFilter(fieldIdentifier, predicate);
            }
            
            var dateEditorViewModels = valueEditorViewModels.Where(v => v is DateValueEditorViewModel).Cast<DateValueEditorViewModel>().ToList();
            if (dateEditorViewModels.Any())
            {
                var filledDateEditorViewModels = dateEditorViewModels.Where(e => e.PropertyContainer.Value != null).ToList();
                if (!filledDateEditorViewModels.Any()) return filterBuilder;
                
                Expression<Func<DateTime, bool>> datePredicate = PredicateBuilder.False<DateTime>();
                foreach (var dateEditorViewModel in filledDateEditorViewModels)
                {
                    var dateEditorViewModelValue = dateEditorViewModel.PropertyContainer.Value.Value;
                    datePredicate = datePredicate.Or(v => v > dateEditorViewModelValue);

                }
                return filterBuilder.AddFieldDataConditionFilter(fieldIdentifier, datePredicate);
            }
            
            // Time editors go through the same blank filtering as in the other range operators
            // before their TimeSpan values are compared.
            var timeOnlyEditorViewModels = valueEditorViewModels.Where(v => v is TimeValueEditorViewModel).Cast<TimeValueEditorViewModel>().ToList();
            if (timeOnlyEditorViewModels.Any())
            {
                var filledTimeEditorViewModels = timeOnlyEditorViewModels.Where(e => e.PropertyContainer.Value != null).ToList();
                if (!filledTimeEditorViewModels.Any()) return filterBuilder;
                
                Expression<Func<TimeSpan, bool>> timePredicate = PredicateBuilder.False<TimeSpan>();
                foreach (var timeEditorViewModel in filledTimeEditorViewModels)
                {
                    var timeValue = timeEditorViewModel.PropertyContainer.Value.Value;
                    timePredicate = timePredicate.Or(v => v > timeValue);                        
                }
                
                return filterBuilder.AddFieldDataConditionFilter(fieldIdentifier, timePredicate);
            }
            
            var dateTimeEditorViewModels = valueEditorViewModels.Where(v => v is DateTimeValueEditorViewModel).Cast<DateTimeValueEditorViewModel>().ToList();
            if (dateTimeEditorViewModels.Any())
            {
                var filledDateTimeEditorViewModels = dateTimeEditorViewModels.Where(e => e.PropertyContainer.Value != null).ToList();
                if (!filledDateTimeEditorViewModels.Any()) return filterBuilder;
                
                Expression<Func<DateTime, bool>> datePredicate = PredicateBuilder.False<DateTime>();
                foreach (var dateTimeEditorViewModel in filledDateTimeEditorViewModels)
                {
                    var dateTimeEditorViewModelValue = dateTimeEditorViewModel.PropertyContainer.Value.Value;
                    datePredicate = datePredicate.Or(v => v > dateTimeEditorViewModelValue);
                }
                return filterBuilder.AddFieldDataConditionFilter(fieldIdentifier, datePredicate);
            }
            
            // Thrown when none of the five comparable editor kinds is present in the group.
            throw new Exception("Impossible to use a GreaterThan operator, with a " + valueEditorViewModels.GetType().Name);
        }

        /// <summary>
        /// Same as ComposeGreaterThanOperator with &gt;=. Example: bound 5 includes a stored 5,
        /// which the strict version would exclude.
        /// </summary>
        private ISearchWithFieldFilterBuilder<TEntity> ComposeGreaterThanOrEqualOperator(FieldIdentifier fieldIdentifier,
            IList<ValueEditorViewModel> valueEditorViewModels, ISearchWithFieldFilterBuilder<TEntity> filterBuilder)
        {
            valueEditorViewModels.AssertNotNull(nameof(valueEditorViewModels));
            var integerEditorViewModels = valueEditorViewModels.Where(v => v is IntegerValueEditorViewModel).Cast<IntegerValueEditorViewModel>().ToList();

            if (integerEditorViewModels.Any())
            {
                var filledIntegerEditorViewModels = integerEditorViewModels.Where(e => e.Value != null).ToList();
                if (!filledIntegerEditorViewModels.Any()) return filterBuilder;
                
                Expression<Func<long, bool>> predicate = PredicateBuilder.False<long>();
                foreach (var integerEditorViewModel in filledIntegerEditorViewModels)
                {
                    var integerEditorViewModelValue = integerEditorViewModel.Value.Value;
                    predicate = predicate.Or(v => v >= integerEditorViewModelValue);
                }

                return filterBuilder.AddFieldDataConditionFilter(fieldIdentifier, predicate);
            }

            var decimalEditorViewModels = valueEditorViewModels.Where(v => v is DecimalValueEditorViewModel).Cast<DecimalValueEditorViewModel>().ToList();
            if (decimalEditorViewModels.Any())
            {
                var filledDecimalEditorViewModels = decimalEditorViewModels.Where(e => e.Value != null).ToList();
                if (!filledDecimalEditorViewModels.Any()) return filterBuilder;

                Expression<Func<double, bool>> predicate = PredicateBuilder.False<double>();
                foreach (var decimalEditorViewModel in filledDecimalEditorViewModels)
                {
                    var decimalEditorViewModelValue = decimalEditorViewModel.Value.Value;
                    predicate = predicate.Or(v => v >= decimalEditorViewModelValue);
                }

                return filterBuilder.AddFieldDataConditionFilter(fieldIdentifier, predicate);
            }
            
            var dateEditorViewModels = valueEditorViewModels.Where(v => v is DateValueEditorViewModel).Cast<DateValueEditorViewModel>().ToList();
            if (dateEditorViewModels.Any())
            {
                var filledDateEditorViewModels = dateEditorViewModels.Where(e => e.PropertyContainer.Value != null).ToList();
                if (!filledDateEditorViewModels.Any()) return filterBuilder;
                
                Expression<Func<DateTime, bool>> datePredicate = PredicateBuilder.False<DateTime>();
                foreach (var dateEditorViewModel in filledDateEditorViewModels)
                {
                    var dateEditorViewModelValue = dateEditorViewModel.PropertyContainer.Value.Value;
                    datePredicate = datePredicate.Or(v => v >= dateEditorViewModelValue);

                }
                return filterBuilder.AddFieldDataConditionFilter(fieldIdentifier, datePredicate);
            }
            
            var timeOnlyEditorViewModels = valueEditorViewModels.Where(v => v is TimeValueEditorViewModel).Cast<TimeValueEditorViewModel>().ToList();
            if (timeOnlyEditorViewModels.Any())
            {
                var filledTimeEditorViewModels = timeOnlyEditorViewModels.Where(e => e.PropertyContainer.Value != null).ToList();
                if (!filledTimeEditorViewModels.Any()) return filterBuilder;
                
                Expression<Func<TimeSpan, bool>> timePredicate = PredicateBuilder.False<TimeSpan>();
                foreach (var timeEditorViewModel in filledTimeEditorViewModels)
                {
                    var timeSpanValue = timeEditorViewModel.PropertyContainer.Value.Value;
                    timePredicate = timePredicate.Or(v => v >= timeSpanValue);                        
                }
                
                return filterBuilder.AddFieldDataConditionFilter(fieldIdentifier, timePredicate);
            }
            
            var dateTimeEditorViewModels = valueEditorViewModels.Where(v => v is DateTimeValueEditorViewModel).Cast<DateTimeValueEditorViewModel>().ToList();
            if (dateTimeEditorViewModels.Any())
            {
                var filledDateTimeEditorViewModels = dateTimeEditorViewModels.Where(e => e.PropertyContainer.Value != null).ToList();
                if (!filledDateTimeEditorViewModels.Any()) return filterBuilder;
                
                Expression<Func<DateTime, bool>> datePredicate = PredicateBuilder.False<DateTime>();
                foreach (var dateTimeEditorViewModel in filledDateTimeEditorViewModels)
                {
                    var dateTimeEditorViewModelValue = dateTimeEditorViewModel.PropertyContainer.Value.Value;
                    datePredicate = datePredicate.Or(v => v >= dateTimeEditorViewModelValue);
                }
                return filterBuilder.AddFieldDataConditionFilter(fieldIdentifier, datePredicate);
            }
            
            // Thrown under the same conditions as in the other range operators.
            throw new Exception("Impossible to use a GreaterThanOrEqual operator, with a " + valueEditorViewModels.GetType().Name);
        }

        /// <summary>
        /// Only text editors support Contain: each value becomes a case-insensitive substring test,
        /// and the tests are ORed. A null editor value is searched for as an empty string.
        /// </summary>
        private ISearchWithFieldFilterBuilder<TEntity> ComposeContainOperator(FieldIdentifier fieldIdentifier,
            IList<ValueEditorViewModel> valueEditorViewModels, ISearchWithFieldFilterBuilder<TEntity> filterBuilder)
        {
            valueEditorViewModels.AssertNotNull(nameof(valueEditorViewModels));
            var textEditorViewModels = valueEditorViewModels.Where(v => v is TextValueEditorViewModel).Cast<TextValueEditorViewModel>().ToList();
            if (textEditorViewModels.Any())
            {
                Expression<Func<string, bool>> predicate = PredicateBuilder.False<string>();
                foreach (var textEditorViewModel in textEditorViewModels)
                {
                    var textEditorViewModelValue = textEditorViewModel.Value ?? string.Empty;
                    // Example: "ord" matches stored "Order-12" regardless of case.
                    predicate = predicate.Or(v => v.Contains(textEditorViewModelValue, StringComparison.InvariantCultureIgnoreCase));
                }

                return filterBuilder.AddFieldDataConditionFilter(fieldIdentifier, predicate);
            }
            
            // Any group whose editors include no text editor ends here.
            throw new Exception("Impossible to use a Contain operator, with a " + valueEditorViewModels.GetType().Name);
        }
        
        /// <summary>
        /// Link fields carry their targets in metadata arrays, so only Empty and NotEmpty are
        /// supported. The decision is "does the metadata list any linked item", and editor values
        /// are never read.
        /// </summary>
        private ISearchWithFieldFilterBuilder<TEntity> ComposeLinkField(FieldIdentifier fieldIdentifier, FieldDataOperator fieldDataOperator,
            ISearchWithFieldFilterBuilder<TEntity> filterBuilder)
        {
            // True means "no linked items". Missing metadata counts as no links.
            Func<string, bool> noLinkItemMetaDataPredicate = m =>
            {
                if (m == null) return true;
                try
                {
                    dynamic meta = JsonConvert.DeserializeObject(m);
                    // Gathers the three link lists. On a JSON object a missing key gives null, and
                    // that entry is then skipped by the type check below.
                    var forms = new object[]
                    {
                        meta["issueIds"],
                        meta["processIds"],
                        meta["documentIds"]
                    };
                    // Only actual arrays are considered. Example:
                    // {"issueIds":[],"documentIds":["d1"]} has a non-empty array, so the result is
                    // false (linked), while {"issueIds":[]} gives true.
                    return !forms.Where(x => x is JContainer j && j.Type == JTokenType.Array).Cast<JContainer>().Any(e => e.Any());
                }
                catch (Exception e)
                {
                    // Unreadable metadata is logged and treated as "no links", so it matches Empty
                    // and fails NotEmpty.
                    _logger.Error(e);
                    return true;
                }
            };
            // Other operators add no condition for link fields.
            switch (fieldDataOperator)
            {
                case FieldDataOperator.Empty:
                    // The value predicate accepts everything, so only the metadata decides. The
                    // trailing true is passed for both link operators.
                    filterBuilder.AddFieldDataConditionFilter<string>(fieldIdentifier, _ => true, meta => noLinkItemMetaDataPredicate(meta), true);
                    break;
                case FieldDataOperator.NotEmpty:
                    // Negating the same predicate keeps Empty and NotEmpty exact complements,
                    // including for null or unreadable metadata.
                    filterBuilder.AddFieldDataConditionFilter<string>(fieldIdentifier, _ => true, meta => !noLinkItemMetaDataPredicate(meta), true);
                    break;
            }

            // Returns the builder that was passed in, unlike the other Compose methods, which
            // return the builder's own result.
            return filterBuilder;
        }
        
        /// <summary>
        /// Grouping key for one condition. It also carries the source condition view model so the
        /// group can recover it, but that view model plays no part in equality.
        /// </summary>
        private struct FieldConditionWrapper
        {
            public FieldIdentifier FieldIdentifier { get; set; }
            public FieldDataOperator FieldDataOperator { get; set; }
            public FieldDataConditionViewModel ConditionViewModel { get; set; }
        }
        
        /// <summary>
        /// Defines when two conditions belong to one OR group: same operator, field id, template
        /// code and version reference.
        /// </summary>
        private class FieldConditionWrapperEqualityComparer : IEqualityComparer<FieldConditionWrapper>
        {
            public bool Equals(FieldConditionWrapper x, FieldConditionWrapper y)
            {
                // ConditionViewModel is deliberately not compared, so conditions that differ only
                // in their entered value collapse into one group.
                return x.FieldDataOperator == y.FieldDataOperator
                       && x.FieldIdentifier.FieldId == y.FieldIdentifier.FieldId
                       && x.FieldIdentifier.EntityTemplateCode == y.FieldIdentifier.EntityTemplateCode
                       && x.FieldIdentifier.VersionReference == y.FieldIdentifier.VersionReference;
            }

            /// <summary>
            /// Built from the same four components that Equals compares, so equal wrappers always
            /// produce equal hashes, as GroupBy requires.
            /// </summary>
            public int GetHashCode(FieldConditionWrapper obj)
            {
                // Addition wraps on overflow in C#'s default unchecked context, so a large sum
                // does not throw.
                return -135 + obj.FieldDataOperator.GetHashCode() + obj.FieldIdentifier.FieldId.GetHashCode() + obj.FieldIdentifier.EntityTemplateCode.GetHashCode() + obj.FieldIdentifier.VersionReference.GetHashCode();
            }
        }
    }
}

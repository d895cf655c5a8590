/*
 * Converts search filter view models into plain, JSON-friendly values and back, so a filter's
 * current selection can be stored and reapplied later. CollectValue checks the concrete filter
 * type and returns a string, int, list, date dictionary or list of field-data mapper objects.
 * RestoreValue takes the same filter type with a stored value that may come back in a looser
 * shape, such as object lists, longs, date strings or JSON tokens, and writes it into the view
 * model. Enum-style selections are stored by Id and matched against the filter's current
 * EnumValues on restore. Field-data filters go through the private JsonMapper classes, and their
 * conditions are rebuilt with the injected factory; unmatched types are logged as warnings.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Business.Contract.Model.Form;
using Business.Contract.Model.Issue;
using Common.Contract.Logger;
using Common.Extension;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Presentation.ViewModel.UnifiedSearch.Filter;
using Presentation.ViewModel.UnifiedSearch.Filter.FieldData;
using Presentation.ViewModel.UnifiedSearch.Filter.FieldData.ValueEditor;

namespace Presentation.Implementation.Presentation.ViewModel.UnifiedSearch.Persistence
{
    /// <summary>
    /// Implements both directions in one class so each filter type's collected shape stays paired
    /// with the shape its restore branch accepts; changing one side without the other breaks saved
    /// filters. Besides the two injected dependencies it holds no state.
    /// </summary>
    public class FilterViewModelValueCollectorAndRestorer : IFilterViewModelValueCollector,
                                                            IFilterViewModelValueRestorer
    {
        private readonly ILogger _logger;
        /// <summary>
        /// Builds a condition view model from a field template, an operator and a raw value;
        /// RestoreValue calls it once per stored field-data condition and passes the value exactly
        /// as Json.NET produced it.
        /// </summary>
        private readonly Func<FieldTemplate, FieldDataOperator, object, FieldDataConditionViewModel> _fieldDataConditionViewModelFactory;

        public FilterViewModelValueCollectorAndRestorer(
            ILogger logger,
            Func<FieldTemplate, FieldDataOperator, object, FieldDataConditionViewModel> fieldDataConditionViewModelFactory)
        {
            // Both dependencies are checked here, so a missing one fails at construction rather
            // than on the first restore or warning.
            logger.AssertNotNull(nameof(logger));
            fieldDataConditionViewModelFactory.AssertNotNull(nameof(fieldDataConditionViewModelFactory));

            _logger = logger;
            _fieldDataConditionViewModelFactory = fieldDataConditionViewModelFactory;
        }

        /// <summary>
        /// Type checks run in order and the first match returns. The list branches use ToList, so
        /// the result is a new list and later edits to the filter do not change what was collected.
        /// </summary>
        public object CollectValue(FilterViewModel filterViewModel)
        {
            if (filterViewModel is FreeTextSingleValueFilterViewModel freeTextSingleValueFilterViewModel)
            {
                return freeTextSingleValueFilterViewModel.Value;
            }

            if (filterViewModel is FreeTextMultiValueFilterViewModel freeTextMultiValueFilterViewModel)
            {
                return freeTextMultiValueFilterViewModel.Values.ToList();
            }

            if (filterViewModel is IntegerSingleValueFilterViewModel integerSingleValueFilterViewModel)
            {
                return integerSingleValueFilterViewModel.Value;
            }

            if (filterViewModel is IntegerMultiValueFilterViewModel integerMultiValueFilterViewModel)
            {
                return integerMultiValueFilterViewModel.Values.ToList();
            }

            if (filterViewModel is DateFilterViewModel dateFilterViewModel)
            {
                // A range is stored as a dictionary keyed "from" and "to" with nullable values, so
                // an open range such as from set and to null is kept; RestoreValue looks up these
                // same two keys.
                return new Dictionary<string, DateTime?>
                {
                    {
                        "from",
                        dateFilterViewModel.PropertyContainer.FromDate
                    },
                    {
                        "to",
                        dateFilterViewModel.PropertyContainer.ToDate
                    }
                };
            }

            if (filterViewModel is EnumSingleValueFilterViewModel enumSingleValueFilterViewModel)
            {
                // Only the Id is stored. With nothing selected this returns null, which
                // RestoreValue's string check rejects, so restoring null ends in the warning and
                // leaves the current selection as it is.
                return enumSingleValueFilterViewModel.SelectedValue?.Id;
            }

            if (filterViewModel is EnumMultiValueFilterViewModel enumMultiValueFilterViewModel)
            {
                // Options with a null or empty Id are not stored; selections with Ids "a", "" and
                // "b" collect as ["a", "b"].
                return enumMultiValueFilterViewModel.SelectedValues
                                                    .Select(v => v.Id)
                                                    .Where(id => !string.IsNullOrEmpty(id))
                                                    .ToList();
            }

            if (filterViewModel is GroupedEnumSingleValueFilterViewModel groupedEnumSingleValueFilterViewModel)
            {
                return groupedEnumSingleValueFilterViewModel.SelectedValue?.Id;
            }

            if (filterViewModel is GroupedEnumMultiValueFilterViewModel groupedEnumMultiValueFilterViewModel)
            {
                return groupedEnumMultiValueFilterViewModel.SelectedValues
                                                           .Select(v => v.Id)
                                                           .Where(id => !string.IsNullOrEmpty(id))
                                                           .ToList();
            }

            if (filterViewModel is BarcodeScanningMultiValueFilterViewModel barcodeScanningMultiValueFilterViewModel)
            {
                return barcodeScanningMultiValueFilterViewModel.Values.ToList();
            }

            if (filterViewModel is NFCTagIdentifierScanningMultiValueFilterViewModel nfcScanningMultiValueFilterViewModel)
            {
                return nfcScanningMultiValueFilterViewModel
                      .TagIdentifiers
                      .ToList();
            }

            // Null here pairs with RestoreValue, which ignores any value for this filter type.
            if (filterViewModel is StaticSingleStringValueFilterViewModel)
            {
                // Not serializable
                return null;
            }

            // FieldData filter
            if (filterViewModel is FieldDataFilterViewModel fieldDataFilterViewModel)
            {
                // Each selected template becomes one mapper with its template code and one entry
                // per condition. The full field template is copied into each entry so RestoreValue
                // can rebuild it from the stored data alone.
                var filter = new List<FieldDataFilterJsonMapper>();
                foreach (var templateFieldDataConditionBuilderViewModel in fieldDataFilterViewModel.SelectedValues)
                {
                    var fieldDataFilterJsonMapper = new FieldDataFilterJsonMapper
                    {
                        TemplateCode = templateFieldDataConditionBuilderViewModel.TemplateCode,
                        Conditions = new List<FieldDataConditionJsonMapper>()
                    };

                    foreach (var fieldDataConditionViewModel in templateFieldDataConditionBuilderViewModel.FieldDataConditions)
                    {
                        var fieldTemplate = fieldDataConditionViewModel.FieldTemplate;

                        FieldPresetInfoJsonMapper fieldPresetInfo = null;
                        // Preset and static-value info are written only when present; otherwise
                        // the JSON holds null and the restore builds the template without them.
                        if (fieldTemplate.PresetInfo.HasValue)
                        {
                            var presetInfo = fieldTemplate.PresetInfo.Value;
                            fieldPresetInfo = new FieldPresetInfoJsonMapper
                            {
                                PresetId = presetInfo.PresetId,
                                PresetListValueDepth = presetInfo.PresetListValueDepth
                            };
                        }

                        FieldStaticValuesInfoJsonMapper fieldStaticValueInfo = null;
                        if (fieldTemplate.StaticValues.HasValue)
                        {
                            var staticValues = fieldTemplate.StaticValues.Value;
                            fieldStaticValueInfo = new FieldStaticValuesInfoJsonMapper
                            {
                                Values = staticValues.Values != null ? staticValues.Values.ToList() : default
                            };
                        }

                        var fieldDataConditionJsonMapper = new FieldDataConditionJsonMapper
                        {
                            FieldType = fieldTemplate.FieldType,
                            FieldId = fieldTemplate.Id,
                            FieldProperty = fieldTemplate.Property,
                            FieldVersionReference = fieldTemplate.VersionReference,
                            FieldPresetInfo = fieldPresetInfo,
                            FieldStaticValueInfo = fieldStaticValueInfo,
                            FieldParentEntityType = fieldTemplate.ParentEntityType.Name,
                            Operator = fieldDataConditionViewModel.FieldDataOperator.Operator,
                            Value = CollectValueEditorValue(fieldDataConditionViewModel)
                        };

                        fieldDataFilterJsonMapper.Conditions.Add(fieldDataConditionJsonMapper);
                    }

                    filter.Add(fieldDataFilterJsonMapper);
                }

                return filter;
            }

            // Reached for any unmatched type. With a null filterViewModel the null-conditional
            // leaves the name blank in the message instead of throwing.
            _logger.Warn(
                $"Filter type {filterViewModel?.GetType().Name} is not supported");
            return null;
        }

        /// <summary>
        /// Each branch needs both the filter type and a matching value shape. When the shape does
        /// not fit, later checks are tried and the call can end in the warning with the view model
        /// unchanged. Stored values may come back typed differently than they were collected, so
        /// most branches accept several shapes.
        /// </summary>
        public void RestoreValue(FilterViewModel filterViewModel, object value)
        {
            if (filterViewModel is FreeTextSingleValueFilterViewModel freeTextSingleValueFilterViewModel
             && value is string stringValue)
            {
                freeTextSingleValueFilterViewModel.Value = stringValue;
                return;
            }

            if (filterViewModel is FreeTextMultiValueFilterViewModel freeTextMultiValueFilterViewModel
             && value is IEnumerable)
            {
                // A List<string> matches the first test. An object list keeps only its string
                // elements, so ["x", 5, null] restores as ["x"]. Any other IEnumerable, including
                // a plain string (an IEnumerable<char>), matches neither test and clears the
                // values.
                var idList = Enumerable.Empty<string>();
                if (value is IEnumerable<string> stringIdEnumerable)
                {
                    idList = stringIdEnumerable;
                }
                else if (value is IEnumerable<object> objIdEnumerable)
                {
                    idList = objIdEnumerable
                            .Where(v => v is string)
                            .Cast<string>()
                            .ToList();
                }

                // Clearing first makes the restore replace the current values rather than merge
                // with them.
                freeTextMultiValueFilterViewModel.Values.Clear();
                foreach (var id in idList)
                {
                    freeTextMultiValueFilterViewModel.Values.Add(id);
                }

                return;
            }

            // A boxed int matches here; a long produced by JSON loading is accepted below when it
            // fits in Int32, otherwise it falls through to the unsupported-value warning.
            if (filterViewModel is IntegerSingleValueFilterViewModel integerSingleValueFilterViewModel
             && value is int integerValue)
            {
                integerSingleValueFilterViewModel.Value = integerValue;
                return;
            }

            if (filterViewModel is IntegerSingleValueFilterViewModel integerSingleValueFilterViewModelFromLong
             && value is long longIntegerValue
             && longIntegerValue >= int.MinValue
             && longIntegerValue <= int.MaxValue)
            {
                // The range check above means the cast keeps the exact value; 3000000000 fails
                // that check and ends in the warning.
                integerSingleValueFilterViewModelFromLong.Value = (int) longIntegerValue;
                return;
            }

            if (filterViewModel is IntegerMultiValueFilterViewModel integerMultiValueFilterViewModel
             && value is IEnumerable)
            {
                // IEnumerable<int> needs ints exactly. Generic variance does not apply to value
                // types, so a List<long> matches neither test here and restores an empty list.
                var idList = Enumerable.Empty<int>();
                if (value is IEnumerable<int> intIdEnumerable)
                {
                    idList = intIdEnumerable;
                }
                else if (value is IEnumerable<object> objIdEnumerable)
                {
                    // Each element is parsed from its ToString with the invariant culture, so
                    // boxed ints, longs and numeric strings are all accepted. Elements that fail,
                    // such as null, "1.5" or numbers beyond Int32, are dropped; [1L, "2", "x",
                    // null] restores as [1, 2].
                    idList = objIdEnumerable
                            .Select(
                                 o =>
                                 {
                                     var success = int.TryParse(
                                         o?.ToString(),
                                         NumberStyles.Integer,
                                         CultureInfo.InvariantCulture,
                                         out var intValue);

                                     if (success)
                                     {
                                         return intValue;
                                     }

                                     return (int?) null;
                                 })
                            .Where(o => o.HasValue)
                            .Select(o => o.Value)
                            .ToList();
                }

                // Values are replaced rather than merged, as in the free-text case.
                integerMultiValueFilterViewModel.Values.Clear();
                foreach (var id in idList)
                {
                    integerMultiValueFilterViewModel.Values.Add(id);
                }

                return;
            }

            if (filterViewModel is DateFilterViewModel dateFilterViewModel)
            {
                IDictionary<string, DateTime?> restoredValues = null;

                // Three key/value shapes are accepted. The object and string shapes go through
                // DateTime.Parse with the current culture, which throws on text it cannot read. A
                // boxed DateTime in the object shape is turned into text and parsed back, so
                // fractions of a second are lost because the default format does not include them.
                if (value is IEnumerable<KeyValuePair<string, DateTime?>> enumerationOfDateTime)
                {
                    restoredValues = enumerationOfDateTime.ToDictionary(
                        kvp => kvp.Key,
                        kvp => kvp.Value);
                }
                else if (value is IEnumerable<KeyValuePair<string, object>> enumerationOfObjectValues)
                {
                    restoredValues = enumerationOfObjectValues.ToDictionary(
                        kvp => kvp.Key,
                        kvp => kvp.Value != null
                            ? DateTime.Parse(kvp.Value.ToString())
                            : (DateTime?) null);
                }
                else if (value is IEnumerable<KeyValuePair<string, string>> enumerationOfStringValues)
                {
                    restoredValues = enumerationOfStringValues.ToDictionary(
                        kvp => kvp.Key,
                        kvp => kvp.Value != null
                            ? DateTime.Parse(kvp.Value)
                            : (DateTime?) null);
                }
                else
                {
                    // A null value or any other shape ends here, and the existing dates are kept.
                    _logger.Warn(
                        $"Filter type {filterViewModel?.GetType().Name} cannot be restored with value {value}");
                    return;
                }

                // Only keys that are present are applied, so a dictionary holding just "from"
                // leaves ToDate as it was.
                if (restoredValues.TryGetValue("from", out var fromValue))
                {
                    dateFilterViewModel.PropertyContainer.FromDate = fromValue;
                }

                if (restoredValues.TryGetValue("to", out var toValue))
                {
                    dateFilterViewModel.PropertyContainer.ToDate = toValue;
                }

                return;
            }

            if (filterViewModel is EnumSingleValueFilterViewModel enumSingleValueFilterViewModel
             && value is string enumSingleValueStringId)
            {
                // The Id is matched against the options offered now; an Id no longer offered gives
                // null, which clears the selection.
                var selectedValue = enumSingleValueFilterViewModel
                                   .EnumValues
                                   .FirstOrDefault(v => v.Id == enumSingleValueStringId);

                enumSingleValueFilterViewModel.SelectedValue = selectedValue;
                return;
            }

            if (filterViewModel is EnumMultiValueFilterViewModel enumMultiValueFilterViewModel
             && value is IEnumerable)
            {
                // Same id extraction as the free-text branch: non-string elements are dropped and
                // unsupported shapes give an empty list.
                var idList = Enumerable.Empty<string>();
                if (value is IEnumerable<string> stringIdEnumerable)
                {
                    idList = stringIdEnumerable;
                }
                else if (value is IEnumerable<object> objIdEnumerable)
                {
                    idList = objIdEnumerable
                            .Where(v => v is string)
                            .Cast<string>()
                            .ToList();
                }

                // The selection is cleared even when no ids match, so a stored empty list
                // deselects everything.
                enumMultiValueFilterViewModel.SelectedValues.Clear();

                if (idList.Any())
                {
                    // ToDictionary throws if two options share an Id or an Id is null. Stored ids
                    // with no matching option are skipped, and selections are added in stored
                    // order.
                    var enumValuesDictionary = enumMultiValueFilterViewModel.EnumValues.ToDictionary(v => v.Id);

                    foreach (var id in idList)
                    {
                        if (enumValuesDictionary.TryGetValue(
                            id,
                            out var selectedValue))
                        {
                            enumMultiValueFilterViewModel.SelectedValues.Add(selectedValue);
                        }
                    }
                }

                return;
            }

            if (filterViewModel is GroupedEnumSingleValueFilterViewModel groupedEnumSingleValueFilterViewModel
             && value is string groupedEnumSingleValueStringId)
            {
                // All groups are flattened and the first option with that Id in any group is
                // selected.
                var selectedValue = groupedEnumSingleValueFilterViewModel
                                   .EnumValues
                                   .SelectMany(g => g)
                                   .FirstOrDefault(v => v.Id == groupedEnumSingleValueStringId);

                groupedEnumSingleValueFilterViewModel.SelectedValue = selectedValue;
                return;
            }

            if (filterViewModel is GroupedEnumMultiValueFilterViewModel groupedEnumMultiValueFilterViewModel
             && value is IEnumerable)
            {
                var idList = Enumerable.Empty<string>();
                if (value is IEnumerable<string> stringIdEnumerable)
                {
                    idList = stringIdEnumerable;
                }
                else if (value is IEnumerable<object> objIdEnumerable)
                {
                    idList = objIdEnumerable
                            .Where(v => v is string)
                            .Cast<string>()
                            .ToList();
                }

                groupedEnumMultiValueFilterViewModel.SelectedValues.Clear();

                if (idList.Any())
                {
                    // Ids must be unique across all groups combined, otherwise building the
                    // dictionary throws.
                    var enumValuesDictionary = groupedEnumMultiValueFilterViewModel
                                              .EnumValues
                                              .SelectMany(g => g)
                                              .ToDictionary(v => v.Id);

                    foreach (var id in idList)
                    {
                        if (enumValuesDictionary.TryGetValue(
                            id,
                            out var selectedValue))
                        {
                            groupedEnumMultiValueFilterViewModel.SelectedValues.Add(selectedValue);
                        }
                    }
                }

                return;
            }

            if (filterViewModel is BarcodeScanningMultiValueFilterViewModel barcodeScanningMultiValueFilterViewModel
             && value is IEnumerable)
            {
                // Same string extraction as above; the result is handed to InitValues instead of
                // being added to a collection here.
                var idList = Enumerable.Empty<string>();
                if (value is IEnumerable<string> stringIdEnumerable)
                {
                    idList = stringIdEnumerable;
                }
                else if (value is IEnumerable<object> objIdEnumerable)
                {
                    idList = objIdEnumerable
                            .Where(v => v is string)
                            .Cast<string>()
                            .ToList();
                }

                barcodeScanningMultiValueFilterViewModel.InitValues(idList);
                return;
            }

            if (filterViewModel is NFCTagIdentifierScanningMultiValueFilterViewModel nfcScanningMultiValueFilterViewModel
             && value is IEnumerable)
            {
                // Same string extraction; InitIdentifiers receives the list, which is empty for
                // unsupported shapes.
                var idList = Enumerable.Empty<string>();
                if (value is IEnumerable<string> stringIdEnumerable)
                {
                    idList = stringIdEnumerable;
                }
                else if (value is IEnumerable<object> objIdEnumerable)
                {
                    idList = objIdEnumerable
                            .Where(v => v is string)
                            .Cast<string>()
                            .ToList();
                }

                nfcScanningMultiValueFilterViewModel.InitIdentifiers(idList);
                return;
            }

            // Any value is ignored here without a warning, matching the null that CollectValue
            // returns.
            if (filterViewModel is StaticSingleStringValueFilterViewModel)
            {
                // Not serializable
                return;
            }

            // FieldData filter
            if (filterViewModel is FieldDataFilterViewModel fieldDataFilterViewModel)
            {
                // The value may arrive as any shape a JSON store hands back (JObject/JArray or
                // already typed mappers), so it is round-tripped through JSON to get the typed
                // mapper list regardless of its runtime type; a null value serializes to "null"
                // and yields a null list, which leaves the filter cleared.
                var filter = JsonConvert.DeserializeObject<List<FieldDataFilterJsonMapper>>(
                    JsonConvert.SerializeObject(value));

                // Remove all conditions, previous values will be overwritten
                foreach (var templateFieldDataConditionBuilderViewModel in fieldDataFilterViewModel
                        .EnumValues
                        .SelectMany(x => x))
                {
                    // Every template offered loses its conditions, not only the ones selected
                    // before, so templates absent from the stored value end up empty.
                    templateFieldDataConditionBuilderViewModel.RemoveAllConditions();
                }

                // Cleared after the conditions are removed; only templates found in the stored
                // value are selected again below.
                fieldDataFilterViewModel.SelectedValues.Clear();

                if (filter != null && filter.Any())
                {
                    // Keyed by TemplateCode across all groups, so duplicate codes throw. A stored
                    // code with no matching template is skipped silently, together with its
                    // conditions.
                    var enumValuesDictionary = fieldDataFilterViewModel
                                              .EnumValues
                                              .SelectMany(g => g)
                                              .ToDictionary(v => v.TemplateCode);

                    foreach (var fieldDataFilterJsonMapper in filter)
                    {
                        if (enumValuesDictionary.TryGetValue(
                            fieldDataFilterJsonMapper.TemplateCode,
                            out var templateFieldDataConditionBuilderViewModel))
                        {
                            fieldDataFilterViewModel.SelectedValues.Add(templateFieldDataConditionBuilderViewModel);

                            // Conditions are built first and then passed in a single AddConditions
                            // call once the template's whole list is ready.
                            var newConditions = new List<FieldDataConditionViewModel>();
                            foreach (var fieldDataConditionJsonMapper in fieldDataFilterJsonMapper.Conditions)
                            {
                                // The preset and static-value info become null when the JSON held
                                // null or omitted the key, mirroring how CollectValue wrote them.
                                PresetInfo? fieldPresetInfo = null;
                                if (fieldDataConditionJsonMapper.FieldPresetInfo != null)
                                {
                                    var fieldPresetInfoJsonMapper = fieldDataConditionJsonMapper.FieldPresetInfo;
                                    fieldPresetInfo = new PresetInfo(
                                        fieldPresetInfoJsonMapper.PresetId,
                                        fieldPresetInfoJsonMapper.PresetListValueDepth);
                                }

                                StaticValues? fieldStaticValues = null;
                                if (fieldDataConditionJsonMapper.FieldStaticValueInfo != null)
                                {
                                    var fieldStaticValueInfo = fieldDataConditionJsonMapper.FieldStaticValueInfo;
                                    fieldStaticValues = new StaticValues(fieldStaticValueInfo.Values);
                                }

                                // The parent type is IIssue only on an exact name match; any other
                                // string, including null, gives IForm.
                                var fieldTemplate = new FieldTemplate(
                                    fieldDataConditionJsonMapper.FieldType,
                                    fieldDataConditionJsonMapper.FieldId,
                                    fieldDataConditionJsonMapper.FieldVersionReference,
                                    fieldDataConditionJsonMapper.FieldProperty,
                                    fieldDataConditionJsonMapper.FieldParentEntityType == nameof(IIssue)
                                        ? typeof(IIssue)
                                        : typeof(IForm),
                                    fieldPresetInfo,
                                    fieldStaticValues);

                                // The value is passed as Json.NET returned it for an object
                                // property: whole numbers come back as long and nested objects as
                                // JObject, so the factory may get a different runtime type than
                                // the editor held when collected.
                                newConditions.Add(_fieldDataConditionViewModelFactory(
                                    fieldTemplate,
                                    fieldDataConditionJsonMapper.Operator,
                                    fieldDataConditionJsonMapper.Value));
                            }

                            templateFieldDataConditionBuilderViewModel.AddConditions(newConditions.ToArray());
                        }
                    }
                }

                return;
            }

            _logger.Warn(
                $"Filter type {filterViewModel?.GetType().Name} cannot be restored with value {value}");
        }

        /// <summary>
        /// Returns the raw value of the condition's value editor, picked by the pair of field type
        /// and editor type. If the editor does not fit the field type, the result is null.
        /// </summary>
        private object CollectValueEditorValue(FieldDataConditionViewModel fieldDataConditionViewModel)
        {
            var fdo = fieldDataConditionViewModel.FieldDataOperator.Operator;
            var ft = fieldDataConditionViewModel.FieldTemplate.FieldType;
            var ve = fieldDataConditionViewModel.ValueEditorViewModel;

            // Empty and NotEmpty take no operand, so null is stored whatever the editor still
            // holds.
            if (fdo == FieldDataOperator.Empty || fdo == FieldDataOperator.NotEmpty)
            {
                return null;
            }

            if (ft == FieldType.Text && ve is TextValueEditorViewModel tt)
            {
                return tt.Value;
            }

            if (ft == FieldType.Integer && ve is IntegerValueEditorViewModel it)
            {
                return it.Value;
            }

            if (ft == FieldType.Decimal && ve is DecimalValueEditorViewModel dt)
            {
                return dt.Value;
            }

            if (ft == FieldType.Date && ve is DateValueEditorViewModel dvt)
            {
                return dvt.PropertyContainer.Value;
            }

            if (ft == FieldType.Time && ve is TimeValueEditorViewModel tvt)
            {
                return tvt.PropertyContainer.Value;
            }

            if (ft == FieldType.DateTime && ve is DateTimeValueEditorViewModel dtvt)
            {
                return dtvt.PropertyContainer.Value;
            }

            if (ft == FieldType.PassFailNa && ve is PassFailNaValueEditorViewModel pft)
            {
                return pft.Value;
            }

            if (ft == FieldType.Checkbox && ve is CheckboxValueEditorViewModel cvt)
            {
                return cvt.IsChecked;
            }

            // LinkedCheckbox and List each accept two editor kinds, tried in order; a text editor
            // on such a field stores its plain string.
            if (ft == FieldType.LinkedCheckbox && ve is StaticValuePickerValueEditorViewModel cvt2)
            {
                return cvt2.Value;
            }

            if (ft == FieldType.LinkedCheckbox && ve is TextValueEditorViewModel ttlc)
            {
                return ttlc.Value;
            }

            if (ft == FieldType.UserList && ve is UserListValueEditorViewModel ultt)
            {
                // User, team and preset are returned as the container's objects, not as ids; their
                // stored form depends on how Json.NET serializes those types.
                return ultt.PropertyContainer.User;
            }

            if (ft == FieldType.TeamList && ve is TeamListValueEditorViewModel tltt)
            {
                return tltt.PropertyContainer.Team;
            }

            if (ft == FieldType.List && ve is ListValueEditorViewModel ltt)
            {
                return ltt.PropertyContainer.Preset;
            }

            if (ft == FieldType.List && ve is TextValueEditorViewModel ltt2)
            {
                return ltt2.Value;
            }

            return null;
        }

        /// <summary>
        /// The mapper classes fix the JSON property names of stored field-data filters; renaming a
        /// JsonProperty makes values saved earlier unreadable.
        /// </summary>
        private class FieldDataFilterJsonMapper
        {
            [JsonProperty("templateCode")]
            public string TemplateCode { get; set; }

            [JsonProperty("conditions")]
            public List<FieldDataConditionJsonMapper> Conditions { get; set; }
        }

        private class FieldDataConditionJsonMapper
        {
            /// <summary>
            /// StringEnumConverter stores the enum by name, so reordering members keeps stored
            /// values readable but renaming a member does not.
            /// </summary>
            [JsonProperty("fieldType")]
            [JsonConverter(typeof(StringEnumConverter))]
            public FieldType FieldType { get; set; }

            [JsonProperty("fieldId")]
            public string FieldId { get; set; }

            [JsonProperty("fieldProperty")]
            public string FieldProperty { get; set; }

            [JsonProperty("fieldVersionReference")]
            public string FieldVersionReference { get; set; }

            [JsonProperty("fieldPresetInfo")]
            public FieldPresetInfoJsonMapper FieldPresetInfo { get; set; }

            /// <summary>
            /// Stored under the key "fieldStaticValues", although the property is named
            /// FieldStaticValueInfo.
            /// </summary>
            [JsonProperty("fieldStaticValues")]
            public FieldStaticValuesInfoJsonMapper FieldStaticValueInfo { get; set; }

            [JsonProperty("fieldParentEntityType")]
            public string FieldParentEntityType { get; set; }

            [JsonProperty("operator")]
            [JsonConverter(typeof(StringEnumConverter))]
            public FieldDataOperator Operator { get; set; }

            /// <summary>
            /// Typed as object so any editor value can be stored; on reading back it holds whatever
            /// primitive, JToken or null Json.NET produces.
            /// </summary>
            [JsonProperty("value")]
            public object Value { get; set; }
        }

        private class FieldPresetInfoJsonMapper
        {
            [JsonProperty("presetId")]
            public string PresetId { get; set; }

            /// <summary>
            /// A value type, so a stored preset without this key restores with depth 0.
            /// </summary>
            [JsonProperty("presetListValueDepth")]
            public int PresetListValueDepth { get; set; }
        }

        private class FieldStaticValuesInfoJsonMapper
        {
            [JsonProperty("values")]
            public IList<string> Values { get; set; }
        }
    }
}

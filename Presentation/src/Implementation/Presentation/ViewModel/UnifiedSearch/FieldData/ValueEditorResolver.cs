/*
 * Picks and builds the value editor view model that a unified-search filter needs, based on a
 * field's type and the chosen operator, and seeds it with a value carried over from before. The
 * constructor stores one factory per kind of editor. ResolveValueEditorWithPreviousEditorViewModel
 * reads the current value out of an existing editor and passes it to
 * ResolveValueEditorWithPreviousValue, which makes the actual choice. That method maps each field
 * type, and for list-like types also the operator, to one factory. It copies the previous value in
 * only when its runtime type fits, parsing strings or JSON where a branch allows; a value that
 * doesn't fit is dropped, and the new editor keeps whatever its factory gave it.
 */
using System;
using System.Collections.Generic;
using Common.Contract.Logger;
using Common.Extension;
using Newtonsoft.Json;
using Presentation.ViewModel.Common;
using Presentation.ViewModel.UnifiedSearch.Filter.FieldData;
using Presentation.ViewModel.UnifiedSearch.Filter.FieldData.ValueEditor;

namespace Presentation.Implementation.Presentation.ViewModel.UnifiedSearch.FieldData
{
    /// <summary>
    /// Holds no editor of its own: every resolve call invokes a factory, so the caller owns the
    /// returned view model.
    /// </summary>
    public class ValueEditorResolver
    {
        /// <summary>
        /// Used for a debug trace on every resolve and to record JSON conversion failures for user,
        /// team and preset values, which are logged rather than thrown.
        /// </summary>
        private readonly ILogger _logger;
        /// <summary>
        /// The parameterless factories below are called at most once per resolve, and only the one
        /// chosen by the field type and operator is invoked.
        /// </summary>
        private readonly Func<TextValueEditorViewModel> _textValueEditorViewModelFactory;
        private readonly Func<TextWithBarcodeScanningValueEditorViewModel> _textWithBarcodeScanningValueEditorViewModelFactory;
        private readonly Func<IntegerValueEditorViewModel> _integerValueEditorViewModelFactory;
        private readonly Func<IntegerWithBarcodeScanningValueEditorViewModel> _integerWithBarcodeScanningValueEditorViewModelFactory;
        private readonly Func<DecimalValueEditorViewModel> _decimalValueEditorViewModelFactory;
        private readonly Func<DecimalWithBarcodeScanningValueEditorViewModel> _decimalWithBarcodeScanningValueEditorViewModelFactory;
        private readonly Func<DateValueEditorViewModel> _dateValueEditorViewModelFactory;
        private readonly Func<TimeValueEditorViewModel> _timeValueEditorViewModelFactory;
        private readonly Func<DateTimeValueEditorViewModel> _dateTimeValueEditorViewModelFactory;
        private readonly Func<PassFailNaValueEditorViewModel> _passFailNaValueEditorViewModelFactory;
        private readonly Func<CheckboxValueEditorViewModel> _checkboxValueEditorViewModelFactory;
        private readonly Func<UserListValueEditorViewModel> _userListValueEditorViewModelFactory;
        private readonly Func<TeamListValueEditorViewModel> _teamListValueEditorViewModelFactory;
        /// <summary>
        /// Takes the preset id and the preset list value depth from the field template's
        /// PresetInfo, so a list editor can only be built when that info is present.
        /// </summary>
        private readonly Func<string, int, ListValueEditorViewModel> _listValueEditorViewModelFactory;
        /// <summary>
        /// Takes the static values of a linked checkbox field, so the picker offers exactly the
        /// values listed in the template.
        /// </summary>
        private readonly Func<IEnumerable<string>, StaticValuePickerValueEditorViewModel> _staticValuePickerValueEditorViewModelFactory;

        public ValueEditorResolver(ILogger logger,
            Func<TextValueEditorViewModel> textValueEditorViewModelFactory,
            Func<TextWithBarcodeScanningValueEditorViewModel> textWithBarcodeScanningValueEditorViewModelFactory,
            Func<IntegerValueEditorViewModel> integerValueEditorViewModelFactory,
            Func<IntegerWithBarcodeScanningValueEditorViewModel> integerWithBarcodeScanningValueEditorViewModelFactory,
            Func<DecimalValueEditorViewModel> decimalValueEditorViewModelFactory,
            Func<DecimalWithBarcodeScanningValueEditorViewModel> decimalWithBarcodeScanningValueEditorViewModelFactory,
            Func<DateValueEditorViewModel> dateValueEditorViewModelFactory,
            Func<TimeValueEditorViewModel> timeValueEditorViewModelFactory,
            Func<DateTimeValueEditorViewModel> dateTimeValueEditorViewModelFactory,
            Func<PassFailNaValueEditorViewModel> passFailNaValueEditorViewModelFactory,
            Func<CheckboxValueEditorViewModel> checkboxValueEditorViewModelFactory,
            Func<UserListValueEditorViewModel> userListValueEditorViewModelFactory,
            Func<TeamListValueEditorViewModel> teamListValueEditorViewModelFactory,
            Func<string, int, ListValueEditorViewModel> listValueEditorViewModelFactory,
            Func<IEnumerable<string>, StaticValuePickerValueEditorViewModel> staticValuePickerValueEditorViewModelFactory)
        {
            // Every dependency goes through AssertNotNull before any field is assigned, so a
            // missing registration is reported at construction rather than when the first editor
            // of that kind is resolved.
            logger.AssertNotNull(nameof(logger));
            textValueEditorViewModelFactory.AssertNotNull(nameof(textValueEditorViewModelFactory));
            textWithBarcodeScanningValueEditorViewModelFactory.AssertNotNull(nameof(textWithBarcodeScanningValueEditorViewModelFactory));
            integerValueEditorViewModelFactory.AssertNotNull(nameof(integerValueEditorViewModelFactory));
            integerWithBarcodeScanningValueEditorViewModelFactory.AssertNotNull(nameof(integerWithBarcodeScanningValueEditorViewModelFactory));
            decimalValueEditorViewModelFactory.AssertNotNull(nameof(decimalValueEditorViewModelFactory));
            decimalWithBarcodeScanningValueEditorViewModelFactory.AssertNotNull(nameof(decimalWithBarcodeScanningValueEditorViewModelFactory));
            dateValueEditorViewModelFactory.AssertNotNull(nameof(dateValueEditorViewModelFactory));
            timeValueEditorViewModelFactory.AssertNotNull(nameof(timeValueEditorViewModelFactory));
            dateTimeValueEditorViewModelFactory.AssertNotNull(nameof(dateTimeValueEditorViewModelFactory));
            passFailNaValueEditorViewModelFactory.AssertNotNull(nameof(passFailNaValueEditorViewModelFactory));
            checkboxValueEditorViewModelFactory.AssertNotNull(nameof(checkboxValueEditorViewModelFactory));
            staticValuePickerValueEditorViewModelFactory.AssertNotNull(nameof(staticValuePickerValueEditorViewModelFactory));
            userListValueEditorViewModelFactory.AssertNotNull(nameof(userListValueEditorViewModelFactory));
            teamListValueEditorViewModelFactory.AssertNotNull(nameof(teamListValueEditorViewModelFactory));
            listValueEditorViewModelFactory.AssertNotNull(nameof(listValueEditorViewModelFactory));

            _logger = logger;
            _textValueEditorViewModelFactory = textValueEditorViewModelFactory;
            _textWithBarcodeScanningValueEditorViewModelFactory = textWithBarcodeScanningValueEditorViewModelFactory;
            _integerValueEditorViewModelFactory = integerValueEditorViewModelFactory;
            _integerWithBarcodeScanningValueEditorViewModelFactory = integerWithBarcodeScanningValueEditorViewModelFactory;
            _decimalValueEditorViewModelFactory = decimalValueEditorViewModelFactory;
            _decimalWithBarcodeScanningValueEditorViewModelFactory = decimalWithBarcodeScanningValueEditorViewModelFactory;
            _dateValueEditorViewModelFactory = dateValueEditorViewModelFactory;
            _timeValueEditorViewModelFactory = timeValueEditorViewModelFactory;
            _dateTimeValueEditorViewModelFactory = dateTimeValueEditorViewModelFactory;
            _passFailNaValueEditorViewModelFactory = passFailNaValueEditorViewModelFactory;
            _checkboxValueEditorViewModelFactory = checkboxValueEditorViewModelFactory;
            _staticValuePickerValueEditorViewModelFactory = staticValuePickerValueEditorViewModelFactory;
            _userListValueEditorViewModelFactory = userListValueEditorViewModelFactory;
            _teamListValueEditorViewModelFactory = teamListValueEditorViewModelFactory;
            _listValueEditorViewModelFactory = listValueEditorViewModelFactory;
        }

        /// <summary>
        /// Carries a value across a change of field or operator: the old editor's value is
        /// extracted and fed back through ResolveValueEditorWithPreviousValue. For example, an
        /// Equal list editor holding a PresetValue, switched to Contain, yields a text editor
        /// showing that preset's Value text.
        /// </summary>
        public ValueEditorViewModel ResolveValueEditorWithPreviousEditorViewModel(FieldTemplate fieldTemplate, FieldDataOperator fieldDataOperator, ValueEditorViewModel previousValueEditor)
        {
            // Stays null when previousValueEditor is null or is a type not matched below, so the
            // new editor then starts empty.
            object previousValue = null;
            // Each kind of editor keeps its value in a different place (Value, IsChecked, or a
            // PropertyContainer member), so the extracted object's runtime type depends on the
            // case that matched, and the resolve method tests that type again per branch.
            switch (previousValueEditor)
            {
                case TextValueEditorViewModel editor:
                    previousValue = editor.Value;
                    break;
                case IntegerValueEditorViewModel editor:
                    previousValue = editor.Value;
                    break;
                case DecimalValueEditorViewModel editor:
                    previousValue = editor.Value;
                    break;
                case DateValueEditorViewModel editor:
                    previousValue = editor.PropertyContainer.Value;
                    break;
                case TimeValueEditorViewModel editor:
                    previousValue = editor.PropertyContainer.Value;
                    break;
                case DateTimeValueEditorViewModel editor:
                    previousValue = editor.PropertyContainer.Value;
                    break;
                case PassFailNaValueEditorViewModel editor:
                    previousValue = editor.Value;
                    break;
                case CheckboxValueEditorViewModel editor:
                    // A checkbox contributes a bool, which only the Checkbox branch accepts; any
                    // other target type discards it.
                    previousValue = editor.IsChecked;
                    break;
                case UserListValueEditorViewModel editor:
                    // User, Team and Preset objects pass through as typed objects, so the
                    // receiving branch can take them directly without a JSON round trip.
                    previousValue = editor.PropertyContainer.User;
                    break;
                case TeamListValueEditorViewModel editor:
                    previousValue = editor.PropertyContainer.Team;
                    break;
                case ListValueEditorViewModel editor:
                    previousValue = editor.PropertyContainer.Preset;
                    break;
                case StaticValuePickerValueEditorViewModel editor:
                    previousValue = editor.Value;
                    break;
            }

            return ResolveValueEditorWithPreviousValue(fieldTemplate, fieldDataOperator, previousValue);
        }
        
        /// <summary>
        /// Chooses the editor from fieldTemplate.FieldType, refined by the operator for
        /// LinkedCheckbox and List. It returns null when no branch applies, which includes the
        /// value-less operators, field types with no branch here, and LinkedCheckbox or List with
        /// an operator other than Contain or Equal.
        /// </summary>
        public ValueEditorViewModel ResolveValueEditorWithPreviousValue(FieldTemplate fieldTemplate, FieldDataOperator fieldDataOperator, object previousValue)
        {
            var fieldType = fieldTemplate.FieldType;
            
            _logger.Debug($"Resolving value editor for type: {fieldType} with operator: {fieldDataOperator}");

            // Empty and NotEmpty compare against no value, so no editor is built and callers must
            // handle a null result.
            if (fieldDataOperator is FieldDataOperator.Empty or FieldDataOperator.NotEmpty)
            {
                return null;
            }
            
            // Remains null unless a branch below assigns it; this null is the fallback result for
            // unmatched combinations.
            ValueEditorViewModel result = null;

            // Plain Text fields get the barcode-scanning variant, whereas Drawing and Location
            // below get the plain text editor, even though both copy a previous string the same
            // way.
            if (fieldType is FieldType.Text)
            {
                var textValueEditorViewModel = _textWithBarcodeScanningValueEditorViewModelFactory();
                switch (previousValue)
                {
                    // Only a string is carried over; a number or date from a previous editor is
                    // ignored instead of being converted to text.
                    case string text:
                        textValueEditorViewModel.Value = text;
                        break;
                }
                
                result = textValueEditorViewModel;
            }

            // Because fieldType holds a single value, at most one of this test and the else-if
            // chain after it can match, so a Text field falls through the chain untouched.
            if (fieldType is FieldType.Drawing or FieldType.Location)
            {
                var textValueEditorViewModel = _textValueEditorViewModelFactory();
                switch (previousValue)
                {
                    case string text:
                        textValueEditorViewModel.Value = text;
                        break;
                }
                
                result = textValueEditorViewModel;
            }

            else if (fieldType is FieldType.Integer)
            {
                // Integer fields use the barcode-scanning integer editor.
                var integerValueEditorViewModel = _integerWithBarcodeScanningValueEditorViewModelFactory();
                switch (previousValue)
                {
                    // Both long and int are accepted, so a value from either source type survives;
                    // strings and floating-point values are not converted.
                    case long integer:
                        integerValueEditorViewModel.Value = integer;
                        break;
                    case int integer:
                        integerValueEditorViewModel.Value = integer;
                        break;
                }

                result = integerValueEditorViewModel;
            }
            
            else if (fieldType is FieldType.Decimal)
            {
                // Only double and float are carried over. An integer or a System.Decimal previous
                // value leaves the editor at its default.
                var decimalValueEditorViewModel = _decimalWithBarcodeScanningValueEditorViewModelFactory();
                switch (previousValue)
                {
                    case double @decimal:
                        decimalValueEditorViewModel.Value = @decimal;
                        break;
                    case float @decimal:
                        decimalValueEditorViewModel.Value = @decimal;
                        break;
                }

                result = decimalValueEditorViewModel;
            }
            
            else if (fieldType is FieldType.Date)
            {
                var dateValueEditorViewModel = _dateValueEditorViewModelFactory();
                switch (previousValue)
                {
                    case DateTime dateTime:
                        dateValueEditorViewModel.PropertyContainer.Value = dateTime;
                        break;
                    
                    // The string is parsed with DateTime.TryParse under the current culture; text
                    // that fails to parse is ignored rather than raising an error.
                    case string str when DateTime.TryParse(str, out var dateTime):
                        dateValueEditorViewModel.PropertyContainer.Value = dateTime;
                        break;
                }
                    
                result = dateValueEditorViewModel;
            }
            
            else if (fieldType is FieldType.Time)
            {
                var timeValueEditorViewModel = _timeValueEditorViewModelFactory();
                switch (previousValue)
                {
                    // For Time, a DateTime contributes only its TimeOfDay, and the date part is
                    // discarded.
                    case TimeSpan timeSpan:
                        timeValueEditorViewModel.PropertyContainer.Value = timeSpan;
                        break;
                    
                    case DateTime dateTime:
                        timeValueEditorViewModel.PropertyContainer.Value = dateTime.TimeOfDay;
                        break;
                    
                    // TimeSpan parsing is tried before DateTime parsing, so a bare number is read
                    // as days. For example, "5" becomes 5.00:00:00, while "14:30" becomes
                    // 14:30:00. Only strings that TimeSpan rejects fall through to the DateTime
                    // case below.
                    case string str when TimeSpan.TryParse(str, out var timeSpan):
                        timeValueEditorViewModel.PropertyContainer.Value = timeSpan;
                        break;
                    
                    // Catches strings that carry a date as well as a time, keeping just the time
                    // of day.
                    case string str when DateTime.TryParse(str, out var dateTime):
                        timeValueEditorViewModel.PropertyContainer.Value = dateTime.TimeOfDay;
                        break;
                }

                result = timeValueEditorViewModel;
            }
            
            else if (fieldType is FieldType.DateTime)
            {
                var dateTimeValueEditorViewModel = _dateTimeValueEditorViewModelFactory();
                switch (previousValue)
                {
                    case DateTime dateTime:
                        dateTimeValueEditorViewModel.PropertyContainer.Value = dateTime;
                        break;
                    
                    // Same string handling as the Date branch; the whole DateTime, including its
                    // time part, is kept.
                    case string str when DateTime.TryParse(str, out var dateTime):
                        dateTimeValueEditorViewModel.PropertyContainer.Value = dateTime;
                        break;
                }

                result = dateTimeValueEditorViewModel;
            }
            
            else if (fieldType is FieldType.PassFailNa)
            {
                var passFailNaValueEditorViewModel = _passFailNaValueEditorViewModelFactory();
                switch (previousValue)
                {
                    case PassFailNa passFailNa:
                        passFailNaValueEditorViewModel.Value = passFailNa;
                        break;
                    // Casting a number to an enum does not check it against the named members, so
                    // an int or long with no matching PassFailNa member is still stored as that
                    // numeric value.
                    case int passFailNa:
                        passFailNaValueEditorViewModel.Value = (PassFailNa)passFailNa;
                        break;
                    case long passFailNa:
                        passFailNaValueEditorViewModel.Value = (PassFailNa) passFailNa;
                        break;
                }
                
                result = passFailNaValueEditorViewModel;
            }
            
            else if (fieldType is FieldType.Checkbox)
            {
                var checkboxValueEditorViewModel = _checkboxValueEditorViewModelFactory();
                switch (previousValue)
                {
                    // Only a bool restores the checked state; anything else leaves the factory
                    // default.
                    case bool isChecked:
                        checkboxValueEditorViewModel.IsChecked = isChecked;
                        break;
                }

                result = checkboxValueEditorViewModel;
            }
            
            else if (fieldType is FieldType.LinkedCheckbox)
            {
                // Contain is a free-text match, so the plain text editor is used instead of a
                // picker.
                if (fieldDataOperator is FieldDataOperator.Contain)
                {
                    var textValueEditorViewModel = _textValueEditorViewModelFactory();
                    switch (previousValue)
                    {
                        case string text:
                            textValueEditorViewModel.Value = text;
                            break;
                    }
                
                    result = textValueEditorViewModel;
                }
                else if (fieldDataOperator is FieldDataOperator.Equal)
                {
                    // Equal needs the template's static values to fill the picker, so a template
                    // without them is treated as an error and throws instead of returning null.
                    if (!fieldTemplate.StaticValues.HasValue)
                        throw new Exception($"Cannot get static values info from {fieldTemplate}");
                    
                    var staticValuePickerValueEditorViewModel = _staticValuePickerValueEditorViewModelFactory(fieldTemplate.StaticValues.Value.Values);
                    
                    switch (previousValue)
                    {
                        // The previous string is assigned even if it is not one of the static
                        // values; the picker receives it as is.
                        case string text:
                            staticValuePickerValueEditorViewModel.Value = text;
                            break;
                    }
                
                    result = staticValuePickerValueEditorViewModel;
                }
            }
            
            else if (fieldType is FieldType.UserList)
            {
                var userListValueEditorViewModel = _userListValueEditorViewModelFactory();
                switch (previousValue)
                {
                    // A UserInfo from a previous user list editor is reused directly.
                    case UserListValueEditorViewModel.UserInfo user:
                        userListValueEditorViewModel.PropertyContainer.User = user;
                        break;
                    
                    // Any other non-null value is turned into text with ToString and parsed as
                    // JSON. A JSON string works, but a plain name or an object whose ToString is
                    // not JSON fails to parse. That failure is logged and the editor is returned
                    // with no user set.
                    case object obj when obj != null:
                        try
                        {
                            var user = JsonConvert.DeserializeObject<UserListValueEditorViewModel.UserInfo>(obj.ToString());
                            userListValueEditorViewModel.PropertyContainer.User = user;
                        }
                        catch (Exception e)
                        {
                            _logger.Error(e);
                        }
                        break;
                }

                result = userListValueEditorViewModel;
            }
            
            else if (fieldType is FieldType.TeamList)
            {
                var teamListValueEditorViewModel = _teamListValueEditorViewModelFactory();
                switch (previousValue)
                {
                    // Mirrors the user branch: a TeamInfo is reused directly, and anything else is
                    // tried as JSON.
                    case TeamListValueEditorViewModel.TeamInfo team:
                        teamListValueEditorViewModel.PropertyContainer.Team = team;
                        break;
                    
                    case object obj when obj != null:
                        try
                        {
                            // An exception from the JSON parse is logged and swallowed, so a bad
                            // stored value never stops the editor from being created.
                            var team = JsonConvert.DeserializeObject<TeamListValueEditorViewModel.TeamInfo>(obj.ToString());
                            teamListValueEditorViewModel.PropertyContainer.Team = team;
                        }
                        catch (Exception e)
                        {
                            _logger.Error(e);
                        }
                        break;
                }

                result = teamListValueEditorViewModel;
            }
            
            else if (fieldType is FieldType.List)
            {
                // For Contain the list is searched as text, so a previous PresetValue is reduced
                // to its Value string and a plain string is kept.
                if (fieldDataOperator is FieldDataOperator.Contain)
                {
                    var textValueEditorViewModel = _textValueEditorViewModelFactory();
                    switch (previousValue)
                    {
                        case string text:
                            textValueEditorViewModel.Value = text;
                            break;
                        
                        case ListValueEditorViewModel.PresetValue presetValue:
                            textValueEditorViewModel.Value = presetValue.Value;
                            break;
                    }
                
                    result = textValueEditorViewModel;
                }
                else if (fieldDataOperator is FieldDataOperator.Equal)
                {
                    // The list editor needs a preset id and depth, so Equal on a template without
                    // PresetInfo throws instead of returning null.
                    if (!fieldTemplate.PresetInfo.HasValue)
                        throw new Exception($"Cannot get preset info from {fieldTemplate}");

                    var preset = fieldTemplate.PresetInfo.Value;
                    var listValueEditorViewModel = _listValueEditorViewModelFactory(preset.PresetId, preset.PresetListValueDepth);
                    
                    switch (previousValue)
                    {
                        case ListValueEditorViewModel.PresetValue presetValue:
                            listValueEditorViewModel.PropertyContainer.Preset = presetValue;
                            break;
                    
                        // A string from a previous Contain text editor ends up here. Plain text
                        // such as abc is not valid JSON, so the parse fails, the error is logged,
                        // and the list editor starts with no preset selected.
                        case object obj when obj != null:
                            try
                            {
                                var presetValue = JsonConvert.DeserializeObject<ListValueEditorViewModel.PresetValue>(obj.ToString());
                                listValueEditorViewModel.PropertyContainer.Preset = presetValue;
                            }
                            catch (Exception e)
                            {
                                _logger.Error(e);
                            }
                            break;
                    }

                    result = listValueEditorViewModel;
                }
            }
            
            // Null when no branch matched, as described for this method; otherwise a newly created
            // editor, seeded only when the previous value's type fitted the branch.
            return result;
        }
    }
}

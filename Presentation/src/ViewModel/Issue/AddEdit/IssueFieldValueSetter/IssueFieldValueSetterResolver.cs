/*
 * Picks the value setter for one issue edit field from two inputs: the field view model's runtime
 * type and the value type the caller asks for. The constructor receives one shared instance of
 * each concrete setter, plus a culture manager and a PassFailNa converter, and checks all of them
 * for null. GetIssueFieldValueSetter tests (field type, value type) pairs in a fixed order. It
 * returns either a stored setter unchanged, or a new LambdaConvertedIssueFieldValueSetterDecorator
 * that converts the caller's value into the setter's own type. String-to-date conversions go
 * through ParseDateTimeString, which reads the culture manager at call time, and a pair with no
 * branch ends in an exception.
 */
using System;
using Business.Contract.Model.Common;
using Business.Contract.Model.Team;
using Business.Contract.Model.User;
using Common.Contract.Converter;
using Common.Extension;
using Presentation.Contract.Manager;
using Presentation.Extension.Entity.Common;
using Presentation.ViewModel.Issue.AddEdit.Field;
using PassFailNaPresentation = Presentation.ViewModel.Common.PassFailNa;
using System.Collections.Generic;
using System.Globalization;

namespace Presentation.ViewModel.Issue.AddEdit.IssueFieldValueSetter
{
    /// <summary>
    /// Holds no per-call state after construction. Direct matches hand back the same setter
    /// instance every time, while converted matches build a fresh decorator on each call, so
    /// callers should not compare returned setters by reference.
    /// </summary>
    public class IssueFieldValueSetterResolver : IIssueFieldValueSetterResolver
    {
        /// <summary>
        /// Read only inside ParseDateTimeString, and read again on every parse rather than captured
        /// here, so a culture change made after construction still affects later string-to-date
        /// conversions.
        /// </summary>
        private readonly ICultureManager _cultureManager;
        /// <summary>
        /// Converts strings to the PassFailNa type imported from the business namespaces, which
        /// differs from the PassFailNaPresentation alias. Its only use is the string branch for
        /// pass/fail/NA fields, whose result is then mapped to the presentation type.
        /// </summary>
        private readonly IEnumConverter<PassFailNa> _passFailNaEnumConverter;
        private readonly CheckboxIssueFieldValueSetter _checkboxIssueFieldValueSetter;
        /// <summary>
        /// These three decorator fields are returned as-is for string requests on list, team and
        /// user list fields; the resolver adds no conversion lambda of its own for those field
        /// kinds.
        /// </summary>
        private readonly ConvertedListIssueFieldValueSetterDecorator _convertedListIssueFieldValueSetterDecorator;
        private readonly ConvertedTeamListIssueFieldValueSetterDecorator _convertedTeamListIssueFieldValueSetterDecorator;
        private readonly ConvertedUserListIssueFieldValueSetterDecorator _convertedUserListIssueFieldValueSetterDecorator;
        /// <summary>
        /// Each plain setter below has one native value type it is returned for directly (for
        /// example int? for integer, decimal? for decimal, DateTime? for the date, date-time and
        /// time kinds); every other supported value type for the same field reaches it through a
        /// wrapping decorator.
        /// </summary>
        private readonly DateIssueFieldValueSetter _dateIssueFieldValueSetter;
        private readonly DateTimeIssueFieldValueSetter _dateTimeIssueFieldValueSetter;
        private readonly DecimalIssueFieldValueSetter _decimalIssueFieldValueSetter;
        private readonly IntegerIssueFieldValueSetter _integerIssueFieldValueSetter;
        private readonly ListIssueFieldValueSetter _listIssueFieldValueSetter;
        private readonly PassFailNaIssueFieldValueSetter _passFailNaIssueFieldValueSetter;
        private readonly ReadOnlyDateIssueFieldValueSetter _readOnlyDateIssueFieldValueSetter;
        private readonly ReadOnlyDateTimeIssueFieldValueSetter _readOnlyDateTimeIssueFieldValueSetter;
        private readonly ReadOnlyDecimalIssueFieldValueSetter _readOnlyDecimalIssueFieldValueSetter;
        private readonly ReadOnlyIntegerIssueFieldValueSetter _readOnlyIntegerIssueFieldValueSetter;
        private readonly ReadOnlyTextIssueFieldValueSetter _readOnlyTextIssueFieldValueSetter;
        private readonly ReadOnlyTimeIssueFieldValueSetter _readOnlyTimeIssueFieldValueSetter;
        private readonly TeamListIssueFieldValueSetter _teamListIssueFieldValueSetter;
        private readonly TextIssueFieldValueSetter _textIssueFieldValueSetter;
        private readonly TimeIssueFieldValueSetter _timeIssueFieldValueSetter;
        private readonly UserListIssueFieldValueSetter _userListIssueFieldValueSetter;

        /// <summary>
        /// Every one of the 22 parameters is required; there is no optional dependency and no
        /// fallback if one is missing.
        /// </summary>
        public IssueFieldValueSetterResolver(
            ICultureManager cultureManager,
            IEnumConverter<PassFailNa> passFailNaEnumConverter,
            CheckboxIssueFieldValueSetter checkboxIssueFieldValueSetter,
            ConvertedListIssueFieldValueSetterDecorator convertedListIssueFieldValueSetterDecorator,
            ConvertedTeamListIssueFieldValueSetterDecorator convertedTeamListIssueFieldValueSetterDecorator,
            ConvertedUserListIssueFieldValueSetterDecorator convertedUserListIssueFieldValueSetterDecorator,
            DateIssueFieldValueSetter dateIssueFieldValueSetter,
            DateTimeIssueFieldValueSetter dateTimeIssueFieldValueSetter,
            DecimalIssueFieldValueSetter decimalIssueFieldValueSetter,
            IntegerIssueFieldValueSetter integerIssueFieldValueSetter,
            ListIssueFieldValueSetter listIssueFieldValueSetter,
            PassFailNaIssueFieldValueSetter passFailNaIssueFieldValueSetter,
            ReadOnlyDateIssueFieldValueSetter readOnlyDateIssueFieldValueSetter,
            ReadOnlyDateTimeIssueFieldValueSetter readOnlyDateTimeIssueFieldValueSetter,
            ReadOnlyDecimalIssueFieldValueSetter readOnlyDecimalIssueFieldValueSetter,
            ReadOnlyIntegerIssueFieldValueSetter readOnlyIntegerIssueFieldValueSetter,
            ReadOnlyTextIssueFieldValueSetter readOnlyTextIssueFieldValueSetter,
            ReadOnlyTimeIssueFieldValueSetter readOnlyTimeIssueFieldValueSetter,
            TeamListIssueFieldValueSetter teamListIssueFieldValueSetter,
            TextIssueFieldValueSetter textIssueFieldValueSetter,
            TimeIssueFieldValueSetter timeIssueFieldValueSetter,
            UserListIssueFieldValueSetter userListIssueFieldValueSetter
        )
        {
            // All null checks run before any field is assigned, so a missing dependency fails
            // construction before a partly initialised resolver can exist.
            cultureManager.AssertNotNull(nameof(cultureManager));
            passFailNaEnumConverter.AssertNotNull(nameof(passFailNaEnumConverter));
            checkboxIssueFieldValueSetter.AssertNotNull(nameof(checkboxIssueFieldValueSetter));
            convertedListIssueFieldValueSetterDecorator.AssertNotNull(nameof(convertedListIssueFieldValueSetterDecorator));
            convertedTeamListIssueFieldValueSetterDecorator.AssertNotNull(nameof(convertedTeamListIssueFieldValueSetterDecorator));
            convertedUserListIssueFieldValueSetterDecorator.AssertNotNull(nameof(convertedUserListIssueFieldValueSetterDecorator));
            dateIssueFieldValueSetter.AssertNotNull(nameof(dateIssueFieldValueSetter));
            dateTimeIssueFieldValueSetter.AssertNotNull(nameof(dateTimeIssueFieldValueSetter));
            decimalIssueFieldValueSetter.AssertNotNull(nameof(decimalIssueFieldValueSetter));
            integerIssueFieldValueSetter.AssertNotNull(nameof(integerIssueFieldValueSetter));
            listIssueFieldValueSetter.AssertNotNull(nameof(listIssueFieldValueSetter));
            passFailNaIssueFieldValueSetter.AssertNotNull(nameof(passFailNaIssueFieldValueSetter));
            readOnlyDateIssueFieldValueSetter.AssertNotNull(nameof(readOnlyDateIssueFieldValueSetter));
            readOnlyDateTimeIssueFieldValueSetter.AssertNotNull(nameof(readOnlyDateTimeIssueFieldValueSetter));
            readOnlyDecimalIssueFieldValueSetter.AssertNotNull(nameof(readOnlyDecimalIssueFieldValueSetter));
            readOnlyIntegerIssueFieldValueSetter.AssertNotNull(nameof(readOnlyIntegerIssueFieldValueSetter));
            readOnlyTextIssueFieldValueSetter.AssertNotNull(nameof(readOnlyTextIssueFieldValueSetter));
            readOnlyTimeIssueFieldValueSetter.AssertNotNull(nameof(readOnlyTimeIssueFieldValueSetter));
            teamListIssueFieldValueSetter.AssertNotNull(nameof(teamListIssueFieldValueSetter));
            textIssueFieldValueSetter.AssertNotNull(nameof(textIssueFieldValueSetter));
            timeIssueFieldValueSetter.AssertNotNull(nameof(timeIssueFieldValueSetter));
            userListIssueFieldValueSetter.AssertNotNull(nameof(userListIssueFieldValueSetter));

            _cultureManager = cultureManager;
            _passFailNaEnumConverter = passFailNaEnumConverter;
            _checkboxIssueFieldValueSetter = checkboxIssueFieldValueSetter;
            _convertedListIssueFieldValueSetterDecorator = convertedListIssueFieldValueSetterDecorator;
            _convertedTeamListIssueFieldValueSetterDecorator = convertedTeamListIssueFieldValueSetterDecorator;
            _convertedUserListIssueFieldValueSetterDecorator = convertedUserListIssueFieldValueSetterDecorator;
            _dateIssueFieldValueSetter = dateIssueFieldValueSetter;
            _dateTimeIssueFieldValueSetter = dateTimeIssueFieldValueSetter;
            _decimalIssueFieldValueSetter = decimalIssueFieldValueSetter;
            _integerIssueFieldValueSetter = integerIssueFieldValueSetter;
            _listIssueFieldValueSetter = listIssueFieldValueSetter;
            _passFailNaIssueFieldValueSetter = passFailNaIssueFieldValueSetter;
            _readOnlyDateIssueFieldValueSetter = readOnlyDateIssueFieldValueSetter;
            _readOnlyDateTimeIssueFieldValueSetter = readOnlyDateTimeIssueFieldValueSetter;
            _readOnlyDecimalIssueFieldValueSetter = readOnlyDecimalIssueFieldValueSetter;
            _readOnlyIntegerIssueFieldValueSetter = readOnlyIntegerIssueFieldValueSetter;
            _readOnlyTextIssueFieldValueSetter = readOnlyTextIssueFieldValueSetter;
            _readOnlyTimeIssueFieldValueSetter = readOnlyTimeIssueFieldValueSetter;
            _teamListIssueFieldValueSetter = teamListIssueFieldValueSetter;
            _textIssueFieldValueSetter = textIssueFieldValueSetter;
            _timeIssueFieldValueSetter = timeIssueFieldValueSetter;
            _userListIssueFieldValueSetter = userListIssueFieldValueSetter;
        }

        /// <summary>
        /// TIssueFieldValue is matched with exact typeof equality, so asking for object,
        /// List&lt;string&gt; instead of IEnumerable&lt;string&gt;, or a concrete user class
        /// instead of IUser finds no branch. The field side uses `is`, which also accepts derived
        /// view model types, so if one view model type derives from another, the earliest matching
        /// branch wins and reordering branches can change the result.
        /// </summary>
        public IIssueFieldValueSetter<TIssueFieldValue> GetIssueFieldValueSetter<TIssueFieldValue>(BaseIssueEditFieldViewModel issueField)
        {
            // Without this check a null field would fail every `is` test and reach the final
            // throw, where issueField.GetType() would raise a NullReferenceException instead of
            // the assertion.
            issueField.AssertNotNull(nameof(issueField));

            // The cast goes through object because TIssueFieldValue is unknown at compile time. It
            // succeeds at runtime only when the setter implements the interface for the exact type
            // just tested, and that type test is what keeps each cast in this method matched to
            // its setter.
            if (issueField is IssueEditCheckboxFieldViewModel && typeof(TIssueFieldValue) == typeof(bool))
                return (IIssueFieldValueSetter<TIssueFieldValue>)(object)_checkboxIssueFieldValueSetter;

            if (issueField is IssueEditTextFieldViewModel && typeof(TIssueFieldValue) == typeof(string))
                return (IIssueFieldValueSetter<TIssueFieldValue>)(object)_textIssueFieldValueSetter;

            // Adapts a non-nullable int to the setter's int? by implicit lifting, so this route
            // can never pass null to the setter.
            if (issueField is IssueEditIntegerFieldViewModel && typeof(TIssueFieldValue) == typeof(int))
                return (IIssueFieldValueSetter<TIssueFieldValue>)(object)new LambdaConvertedIssueFieldValueSetterDecorator<int, int?>(_integerIssueFieldValueSetter, v => v);
            if (issueField is IssueEditIntegerFieldViewModel && typeof(TIssueFieldValue) == typeof(int?))
                return (IIssueFieldValueSetter<TIssueFieldValue>)(object)_integerIssueFieldValueSetter;
            // Narrows long to int with an explicit cast. Unless the project turns on overflow
            // checking, a value outside the int range wraps instead of failing, for example
            // 2147483648 becomes -2147483648.
            if (issueField is IssueEditIntegerFieldViewModel && typeof(TIssueFieldValue) == typeof(long))
                return (IIssueFieldValueSetter<TIssueFieldValue>)(object)new LambdaConvertedIssueFieldValueSetterDecorator<long, int?>(_integerIssueFieldValueSetter, v => (int)v);
            // Parses with the invariant culture and NumberStyles.Integer, which allows surrounding
            // whitespace and a leading sign but no group separators. " 42 " gives 42, while
            // "1,000", "4.5", an empty string or null all fail TryParse, and the setter then
            // receives null rather than an error.
            if (issueField is IssueEditIntegerFieldViewModel && typeof(TIssueFieldValue) == typeof(string))
                return (IIssueFieldValueSetter<TIssueFieldValue>)(object)new LambdaConvertedIssueFieldValueSetterDecorator<string, int?>(_integerIssueFieldValueSetter, v => int.TryParse(v, NumberStyles.Integer, CultureInfo.InvariantCulture, out var i) ? i : (int?)null);

            if (issueField is IssueEditDecimalFieldViewModel && typeof(TIssueFieldValue) == typeof(decimal))
                return (IIssueFieldValueSetter<TIssueFieldValue>)(object)new LambdaConvertedIssueFieldValueSetterDecorator<decimal, decimal?>(_decimalIssueFieldValueSetter, v => v);
            if (issueField is IssueEditDecimalFieldViewModel && typeof(TIssueFieldValue) == typeof(decimal?))
                return (IIssueFieldValueSetter<TIssueFieldValue>)(object)_decimalIssueFieldValueSetter;
            // The explicit float-to-decimal conversion keeps at most about seven significant
            // digits and throws OverflowException for NaN, infinity or values beyond decimal's
            // range; the double branch below behaves the same way, keeping up to about fifteen
            // digits.
            if (issueField is IssueEditDecimalFieldViewModel && typeof(TIssueFieldValue) == typeof(float))
                return (IIssueFieldValueSetter<TIssueFieldValue>)(object)new LambdaConvertedIssueFieldValueSetterDecorator<float, decimal?>(_decimalIssueFieldValueSetter, v => (decimal)v);
            if (issueField is IssueEditDecimalFieldViewModel && typeof(TIssueFieldValue) == typeof(double))
                return (IIssueFieldValueSetter<TIssueFieldValue>)(object)new LambdaConvertedIssueFieldValueSetterDecorator<double, decimal?>(_decimalIssueFieldValueSetter, v => (decimal)v);
            // NumberStyles.Float with the invariant culture accepts a sign, a '.' decimal point
            // and an exponent, but not group separators. "1.5e2" gives 150, while "1,5" fails and
            // sends null to the setter, whatever the user's culture.
            if (issueField is IssueEditDecimalFieldViewModel && typeof(TIssueFieldValue) == typeof(string))
                return (IIssueFieldValueSetter<TIssueFieldValue>)(object)new LambdaConvertedIssueFieldValueSetterDecorator<string, decimal?>(_decimalIssueFieldValueSetter, v => decimal.TryParse(v, NumberStyles.Float, CultureInfo.InvariantCulture, out var i) ? (decimal?)i : null);

            if (issueField is IssueEditDateFieldViewModel && typeof(TIssueFieldValue) == typeof(DateTime))
                return (IIssueFieldValueSetter<TIssueFieldValue>)(object)new LambdaConvertedIssueFieldValueSetterDecorator<DateTime, DateTime?>(_dateIssueFieldValueSetter, v => v);
            if (issueField is IssueEditDateFieldViewModel && typeof(TIssueFieldValue) == typeof(DateTime?))
                return (IIssueFieldValueSetter<TIssueFieldValue>)(object)_dateIssueFieldValueSetter;
            // Null or empty strings become null without parsing. Any other string, including
            // whitespace only, goes to ParseDateTimeString and throws FormatException if neither
            // parse attempt succeeds, so a bad date string is an error here while a bad number
            // string becomes null.
            if (issueField is IssueEditDateFieldViewModel && typeof(TIssueFieldValue) == typeof(string))
                return (IIssueFieldValueSetter<TIssueFieldValue>)(object)new LambdaConvertedIssueFieldValueSetterDecorator<string, DateTime?>(_dateIssueFieldValueSetter, v => string.IsNullOrEmpty(v) ? (DateTime?)null : ParseDateTimeString(v));
            // The date, date-time and time field kinds share the same three conversions and the
            // same parser. A time-only string such as "14:30" given to the time field parses as
            // the current date at that time.
            if (issueField is IssueEditDateTimeFieldViewModel && typeof(TIssueFieldValue) == typeof(DateTime))
                return (IIssueFieldValueSetter<TIssueFieldValue>)(object)new LambdaConvertedIssueFieldValueSetterDecorator<DateTime, DateTime?>(_dateTimeIssueFieldValueSetter, v => v);
            if (issueField is IssueEditDateTimeFieldViewModel && typeof(TIssueFieldValue) == typeof(DateTime?))
                return (IIssueFieldValueSetter<TIssueFieldValue>)(object)_dateTimeIssueFieldValueSetter;
            if (issueField is IssueEditDateTimeFieldViewModel && typeof(TIssueFieldValue) == typeof(string))
                return (IIssueFieldValueSetter<TIssueFieldValue>)(object)new LambdaConvertedIssueFieldValueSetterDecorator<string, DateTime?>(_dateTimeIssueFieldValueSetter, v => string.IsNullOrEmpty(v) ? (DateTime?)null : ParseDateTimeString(v));
            if (issueField is IssueEditTimeFieldViewModel && typeof(TIssueFieldValue) == typeof(DateTime))
                return (IIssueFieldValueSetter<TIssueFieldValue>)(object)new LambdaConvertedIssueFieldValueSetterDecorator<DateTime, DateTime?>(_timeIssueFieldValueSetter, v => v);
            if (issueField is IssueEditTimeFieldViewModel && typeof(TIssueFieldValue) == typeof(DateTime?))
                return (IIssueFieldValueSetter<TIssueFieldValue>)(object)_timeIssueFieldValueSetter;
            if (issueField is IssueEditTimeFieldViewModel && typeof(TIssueFieldValue) == typeof(string))
                return (IIssueFieldValueSetter<TIssueFieldValue>)(object)new LambdaConvertedIssueFieldValueSetterDecorator<string, DateTime?>(_timeIssueFieldValueSetter, v => string.IsNullOrEmpty(v) ? (DateTime?)null : ParseDateTimeString(v));

            // Only the exact IUser interface type matches here; a string request for this field
            // goes to the shared converted user list decorator.
            if (issueField is IssueEditUserListFieldViewModel && typeof(TIssueFieldValue) == typeof(IUser))
                return (IIssueFieldValueSetter<TIssueFieldValue>)(object)_userListIssueFieldValueSetter;
            if (issueField is IssueEditUserListFieldViewModel && typeof(TIssueFieldValue) == typeof(string))
                return (IIssueFieldValueSetter<TIssueFieldValue>)(object)_convertedUserListIssueFieldValueSetterDecorator;

            if (issueField is IssueEditTeamListFieldViewModel && typeof(TIssueFieldValue) == typeof(ITeam))
                return (IIssueFieldValueSetter<TIssueFieldValue>)(object)_teamListIssueFieldValueSetter;
            if (issueField is IssueEditTeamListFieldViewModel && typeof(TIssueFieldValue) == typeof(string))
                return (IIssueFieldValueSetter<TIssueFieldValue>)(object)_convertedTeamListIssueFieldValueSetterDecorator;

            // Requires IEnumerable<string> exactly, while a single string goes to the converted
            // list decorator.
            if (issueField is IssueEditListFieldViewModel && typeof(TIssueFieldValue) == typeof(IEnumerable<string>))
                return (IIssueFieldValueSetter<TIssueFieldValue>)(object)_listIssueFieldValueSetter;
            if (issueField is IssueEditListFieldViewModel && typeof(TIssueFieldValue) == typeof(string))
                return (IIssueFieldValueSetter<TIssueFieldValue>)(object)_convertedListIssueFieldValueSetterDecorator;

            if (issueField is IssueEditPassFailNaFieldViewModel && typeof(TIssueFieldValue) == typeof(PassFailNaPresentation))
                return (IIssueFieldValueSetter<TIssueFieldValue>)(object)_passFailNaIssueFieldValueSetter;
            
            // Null is replaced by an empty string before FromString, so the converter never
            // receives null. Its result is then mapped from the business enum to the presentation
            // enum by ToPresentationEnumType before reaching the setter.
            if (issueField is IssueEditPassFailNaFieldViewModel && typeof(TIssueFieldValue) == typeof(string))
                return (IIssueFieldValueSetter<TIssueFieldValue>)(object)new LambdaConvertedIssueFieldValueSetterDecorator<string, PassFailNaPresentation>(_passFailNaIssueFieldValueSetter, v => _passFailNaEnumConverter.FromString(v ?? string.Empty).ToPresentationEnumType());
            
            // The read-only branches mirror the editable ones type for type, with the same
            // conversions and the same parsing rules, but route to the read-only setter instances.
            if (issueField is IssueEditReadOnlyDateFieldViewModel && typeof(TIssueFieldValue) == typeof(DateTime))
                return (IIssueFieldValueSetter<TIssueFieldValue>)(object)new LambdaConvertedIssueFieldValueSetterDecorator<DateTime, DateTime?>(_readOnlyDateIssueFieldValueSetter, v => v);
            if (issueField is IssueEditReadOnlyDateFieldViewModel && typeof(TIssueFieldValue) == typeof(DateTime?))
                return (IIssueFieldValueSetter<TIssueFieldValue>)(object)_readOnlyDateIssueFieldValueSetter;
            if (issueField is IssueEditReadOnlyDateFieldViewModel && typeof(TIssueFieldValue) == typeof(string))
                return (IIssueFieldValueSetter<TIssueFieldValue>)(object)new LambdaConvertedIssueFieldValueSetterDecorator<string, DateTime?>(_readOnlyDateIssueFieldValueSetter, v => string.IsNullOrEmpty(v) ? (DateTime?)null : ParseDateTimeString(v));
            if (issueField is IssueEditReadOnlyDateTimeFieldViewModel && typeof(TIssueFieldValue) == typeof(DateTime))
                return (IIssueFieldValueSetter<TIssueFieldValue>)(object)new LambdaConvertedIssueFieldValueSetterDecorator<DateTime, DateTime?>(_readOnlyDateTimeIssueFieldValueSetter, v => v);
            if (issueField is IssueEditReadOnlyDateTimeFieldViewModel && typeof(TIssueFieldValue) == typeof(DateTime?))
                return (IIssueFieldValueSetter<TIssueFieldValue>)(object)_readOnlyDateTimeIssueFieldValueSetter;
            if (issueField is IssueEditReadOnlyDateTimeFieldViewModel && typeof(TIssueFieldValue) == typeof(string))
                return (IIssueFieldValueSetter<TIssueFieldValue>)(object)new LambdaConvertedIssueFieldValueSetterDecorator<string, DateTime?>(_readOnlyDateTimeIssueFieldValueSetter, v => string.IsNullOrEmpty(v) ? (DateTime?)null : ParseDateTimeString(v));
            if (issueField is IssueEditReadOnlyDecimalFieldViewModel && typeof(TIssueFieldValue) == typeof(decimal))
                return (IIssueFieldValueSetter<TIssueFieldValue>)(object)new LambdaConvertedIssueFieldValueSetterDecorator<decimal, decimal?>(_readOnlyDecimalIssueFieldValueSetter, v => v);
            if (issueField is IssueEditReadOnlyDecimalFieldViewModel && typeof(TIssueFieldValue) == typeof(decimal?))
                return (IIssueFieldValueSetter<TIssueFieldValue>)(object)_readOnlyDecimalIssueFieldValueSetter;
            if (issueField is IssueEditReadOnlyDecimalFieldViewModel && typeof(TIssueFieldValue) == typeof(float))
                return (IIssueFieldValueSetter<TIssueFieldValue>)(object)new LambdaConvertedIssueFieldValueSetterDecorator<float, decimal?>(_readOnlyDecimalIssueFieldValueSetter, v => (decimal)v);
            if (issueField is IssueEditReadOnlyDecimalFieldViewModel && typeof(TIssueFieldValue) == typeof(double))
                return (IIssueFieldValueSetter<TIssueFieldValue>)(object)new LambdaConvertedIssueFieldValueSetterDecorator<double, decimal?>(_readOnlyDecimalIssueFieldValueSetter, v => (decimal)v);
            if (issueField is IssueEditReadOnlyDecimalFieldViewModel && typeof(TIssueFieldValue) == typeof(string))
                return (IIssueFieldValueSetter<TIssueFieldValue>)(object)new LambdaConvertedIssueFieldValueSetterDecorator<string, decimal?>(_readOnlyDecimalIssueFieldValueSetter, v => decimal.TryParse(v, NumberStyles.Float, CultureInfo.InvariantCulture, out var i) ? (decimal?)i : null);
            if (issueField is IssueEditReadOnlyIntegerFieldViewModel && typeof(TIssueFieldValue) == typeof(int))
                return (IIssueFieldValueSetter<TIssueFieldValue>)(object)new LambdaConvertedIssueFieldValueSetterDecorator<int, int?>(_readOnlyIntegerIssueFieldValueSetter, v => v);
            if (issueField is IssueEditReadOnlyIntegerFieldViewModel && typeof(TIssueFieldValue) == typeof(int?))
                return (IIssueFieldValueSetter<TIssueFieldValue>)(object)_readOnlyIntegerIssueFieldValueSetter;
            // Same narrowing cast as the editable integer branch, with the same wraparound for
            // values outside the int range.
            if (issueField is IssueEditReadOnlyIntegerFieldViewModel && typeof(TIssueFieldValue) == typeof(long))
                return (IIssueFieldValueSetter<TIssueFieldValue>)(object)new LambdaConvertedIssueFieldValueSetterDecorator<long, int?>(_readOnlyIntegerIssueFieldValueSetter, v => (int)v);
            if (issueField is IssueEditReadOnlyIntegerFieldViewModel && typeof(TIssueFieldValue) == typeof(string))
                return (IIssueFieldValueSetter<TIssueFieldValue>)(object)new LambdaConvertedIssueFieldValueSetterDecorator<string, int?>(_readOnlyIntegerIssueFieldValueSetter, v => int.TryParse(v, NumberStyles.Integer, CultureInfo.InvariantCulture, out var i) ? i : (int?)null);
            // Read-only text supports only string, so any other requested type for this field
            // falls through to the throw.
            if (issueField is IssueEditReadOnlyTextFieldViewModel && typeof(TIssueFieldValue) == typeof(string))
                return (IIssueFieldValueSetter<TIssueFieldValue>)(object)_readOnlyTextIssueFieldValueSetter;
            if (issueField is IssueEditReadOnlyTimeFieldViewModel && typeof(TIssueFieldValue) == typeof(DateTime))
                return (IIssueFieldValueSetter<TIssueFieldValue>)(object)new LambdaConvertedIssueFieldValueSetterDecorator<DateTime, DateTime?>(_readOnlyTimeIssueFieldValueSetter, v => v);
            if (issueField is IssueEditReadOnlyTimeFieldViewModel && typeof(TIssueFieldValue) == typeof(DateTime?))
                return (IIssueFieldValueSetter<TIssueFieldValue>)(object)_readOnlyTimeIssueFieldValueSetter;
            if (issueField is IssueEditReadOnlyTimeFieldViewModel && typeof(TIssueFieldValue) == typeof(string))
                return (IIssueFieldValueSetter<TIssueFieldValue>)(object)new LambdaConvertedIssueFieldValueSetterDecorator<string, DateTime?>(_readOnlyTimeIssueFieldValueSetter, v => string.IsNullOrEmpty(v) ? (DateTime?)null : ParseDateTimeString(v));
            // Also reached when the field type is known but the requested value type is not, for
            // example a checkbox field asked for a string. The message names only the field type,
            // not TIssueFieldValue, so both cases read alike in logs.
            throw new Exception($"No value setter configured for issueField type {issueField.GetType()}");
        }

        /// <summary>
        /// Tries the culture manager's culture first. If that fails, DateTime.Parse retries with
        /// the thread's current culture and throws FormatException when that also fails. For
        /// example, a day-first string with a day above 12 fails under a month-first manager
        /// culture, but still parses if the thread culture is day-first.
        /// </summary>
        private DateTime ParseDateTimeString(string dateTime)
        {
            // DateTimeStyles.None leaves the parsed Kind unspecified unless the string itself
            // carries an offset or zone marker.
            return DateTime.TryParse(dateTime, _cultureManager.CurrentCulture, DateTimeStyles.None, out var d) ? d : DateTime.Parse(dateTime);
         }
    }
}

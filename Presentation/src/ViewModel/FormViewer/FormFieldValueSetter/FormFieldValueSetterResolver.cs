/*
 * Chooses the value setter for a pair made of a form field template's content type and the value
 * type a caller wants to write with. Most setters are injected once and returned as they are.
 * Where the caller's type differs from the setter's own, such as a string for a decimal field, a
 * LambdaConvertedFormFieldValueSetterDecorator is built around the matching setter with a
 * conversion function. Date, date-time and time strings go through ParseDateTimeString, which
 * reads them with the culture from ICultureManager before falling back to the thread culture. Any
 * pair not listed in the switch throws.
 */
using Business.Contract.Model.Form.Field;
using Business.Contract.Model.Team;
using Business.Contract.Model.User;
using Common.Contract.Converter;
using Common.Extension;
using Presentation.Contract.Manager;
using Presentation.Extension.Entity.Common;
using Presentation.ViewModel.Common;
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Presentation.ViewModel.FormViewer.FormFieldValueSetter
{
    public partial class FormFieldValueSetterResolver : IFormFieldValueSetterResolver
    {
        /// <summary>
        /// Image and signature setters both take IImageWrapper values, so only the template's
        /// content type decides which one is returned.
        /// </summary>
        private readonly ImageFormFieldValueSetter _imageFormFieldValueSetter;
        private readonly SignatureFormFieldValueSetter _signatureFormFieldValueSetter;
        /// <summary>
        /// Read only by ParseDateTimeString, whose first parse attempt uses this manager's
        /// CurrentCulture.
        /// </summary>
        private readonly ICultureManager _cultureManager;
        /// <summary>
        /// Used only for PassFailNa fields written as strings; it yields the Business PassFailNa,
        /// which is then mapped to the unqualified PassFailNa that the setter accepts.
        /// </summary>
        private readonly IEnumConverter<Business.Contract.Model.Common.PassFailNa> _passFailNaEnumConverter;

        /// <summary>
        /// The direct cases return these exact instances on every call, so every caller that
        /// resolves the same pair gets the same setter object.
        /// </summary>
        private readonly CheckboxFormFieldValueSetter _checkboxFormFieldValueSetter;
        /// <summary>
        /// These three decorators serve the string form of List, TeamList and UserList fields;
        /// unlike the lambda decorators in the switch they are injected, not created per call.
        /// </summary>
        private readonly ConvertedListFormFieldValueSetterDecorator _convertedListFormFieldValueSetterDecorator;
        private readonly ConvertedTeamListFormFieldValueSetterDecorator _convertedTeamListFormFieldValueSetterDecorator;
        private readonly ConvertedUserListFormFieldValueSetterDecorator _convertedUserListFormFieldValueSetterDecorator;
        private readonly DateFormFieldValueSetter _dateFormFieldValueSetter;
        private readonly DateTimeFormFieldValueSetter _dateTimeFormFieldValueSetter;
        private readonly DecimalFormFieldValueSetter _decimalFormFieldValueSetter;
        private readonly IntegerFormFieldValueSetter _integerFormFieldValueSetter;
        private readonly ListFormFieldValueSetter _listFormFieldValueSetter;
        private readonly PassFailNaFormFieldValueSetter _passFailNaFormFieldValueSetter;
        private readonly ReadOnlyDateFormFieldValueSetter _readOnlyDateFormFieldValueSetter;
        private readonly ReadOnlyDateTimeFormFieldValueSetter _readOnlyDateTimeFormFieldValueSetter;
        private readonly ReadOnlyDecimalFormFieldValueSetter _readOnlyDecimalFormFieldValueSetter;
        private readonly ReadOnlyIntegerFormFieldValueSetter _readOnlyIntegerFormFieldValueSetter;
        private readonly ReadOnlyTextFormFieldValueSetter _readOnlyTextFormFieldValueSetter;
        private readonly ReadOnlyTimeFormFieldValueSetter _readOnlyTimeFormFieldValueSetter;
        private readonly TeamListFormFieldValueSetter _teamListFormFieldValueSetter;
        private readonly TextFormFieldValueSetter _textFormFieldValueSetter;
        private readonly TimeFormFieldValueSetter _timeFormFieldValueSetter;
        private readonly UserListFormFieldValueSetter _userListFormFieldValueSetter;

        /// <summary>
        /// Parameter order differs from field order, and the team and user list decorator
        /// parameters lack the Converted prefix but are stored in the _converted fields.
        /// </summary>
        public FormFieldValueSetterResolver(
            ICultureManager cultureManager,
            IEnumConverter<Business.Contract.Model.Common.PassFailNa> passFailNaEnumConverter,
            CheckboxFormFieldValueSetter checkboxFormFieldValueSetter,
            ConvertedListFormFieldValueSetterDecorator convertedListFormFieldValueSetterDecorator,
            ConvertedTeamListFormFieldValueSetterDecorator teamListFormFieldValueSetterDecorator,
            ConvertedUserListFormFieldValueSetterDecorator userListFormFieldValueSetterDecorator,
            DateFormFieldValueSetter dateFormFieldValueSetter,
            DateTimeFormFieldValueSetter dateTimeFormFieldValueSetter,
            DecimalFormFieldValueSetter decimalFormFieldValueSetter,
            ImageFormFieldValueSetter imageFormFieldValueSetter,
            IntegerFormFieldValueSetter integerFormFieldValueSetter,
            ListFormFieldValueSetter listFormFieldValueSetter,
            PassFailNaFormFieldValueSetter passFailNaFormFieldValueSetter,
            ReadOnlyDateFormFieldValueSetter readOnlyDateFormFieldValueSetter,
            ReadOnlyDateTimeFormFieldValueSetter readOnlyDateTimeFormFieldValueSetter,
            ReadOnlyDecimalFormFieldValueSetter readOnlyDecimalFormFieldValueSetter,
            ReadOnlyIntegerFormFieldValueSetter readOnlyIntegerFormFieldValueSetter,
            ReadOnlyTextFormFieldValueSetter readOnlyTextFormFieldValueSetter,
            ReadOnlyTimeFormFieldValueSetter readOnlyTimeFormFieldValueSetter,
            SignatureFormFieldValueSetter signatureFormFieldValueSetter,
            TeamListFormFieldValueSetter teamListFormFieldValueSetter,
            TextFormFieldValueSetter textFormFieldValueSetter,
            TimeFormFieldValueSetter timeFormFieldValueSetter,
            UserListFormFieldValueSetter userListFormFieldValueSetter)
        {
            // Every parameter is passed to AssertNotNull before any field is assigned.
            cultureManager.AssertNotNull(nameof(cultureManager));
            passFailNaEnumConverter.AssertNotNull(nameof(passFailNaEnumConverter));
            checkboxFormFieldValueSetter.AssertNotNull(nameof(checkboxFormFieldValueSetter));
            convertedListFormFieldValueSetterDecorator.AssertNotNull(nameof(convertedListFormFieldValueSetterDecorator));
            dateFormFieldValueSetter.AssertNotNull(nameof(dateFormFieldValueSetter));
            dateTimeFormFieldValueSetter.AssertNotNull(nameof(dateTimeFormFieldValueSetter));
            decimalFormFieldValueSetter.AssertNotNull(nameof(decimalFormFieldValueSetter));
            imageFormFieldValueSetter.AssertNotNull(nameof(imageFormFieldValueSetter));
            integerFormFieldValueSetter.AssertNotNull(nameof(integerFormFieldValueSetter));
            listFormFieldValueSetter.AssertNotNull(nameof(listFormFieldValueSetter));
            passFailNaFormFieldValueSetter.AssertNotNull(nameof(passFailNaFormFieldValueSetter));
            signatureFormFieldValueSetter.AssertNotNull(nameof(signatureFormFieldValueSetter));
            readOnlyDateFormFieldValueSetter.AssertNotNull(nameof(readOnlyDateFormFieldValueSetter));
            readOnlyDateTimeFormFieldValueSetter.AssertNotNull(nameof(readOnlyDateTimeFormFieldValueSetter));
            readOnlyDecimalFormFieldValueSetter.AssertNotNull(nameof(readOnlyDecimalFormFieldValueSetter));
            readOnlyIntegerFormFieldValueSetter.AssertNotNull(nameof(readOnlyIntegerFormFieldValueSetter));
            readOnlyTextFormFieldValueSetter.AssertNotNull(nameof(readOnlyTextFormFieldValueSetter));
            readOnlyTimeFormFieldValueSetter.AssertNotNull(nameof(readOnlyTimeFormFieldValueSetter));
            teamListFormFieldValueSetter.AssertNotNull(nameof(teamListFormFieldValueSetter));
            teamListFormFieldValueSetterDecorator.AssertNotNull(nameof(teamListFormFieldValueSetterDecorator));
            textFormFieldValueSetter.AssertNotNull(nameof(textFormFieldValueSetter));
            timeFormFieldValueSetter.AssertNotNull(nameof(timeFormFieldValueSetter));
            userListFormFieldValueSetter.AssertNotNull(nameof(userListFormFieldValueSetter));
            userListFormFieldValueSetterDecorator.AssertNotNull(nameof(userListFormFieldValueSetterDecorator));

            _checkboxFormFieldValueSetter = checkboxFormFieldValueSetter;
            _convertedListFormFieldValueSetterDecorator = convertedListFormFieldValueSetterDecorator;
            _convertedTeamListFormFieldValueSetterDecorator = teamListFormFieldValueSetterDecorator;
            _convertedUserListFormFieldValueSetterDecorator = userListFormFieldValueSetterDecorator;
            _dateFormFieldValueSetter = dateFormFieldValueSetter;
            _dateTimeFormFieldValueSetter = dateTimeFormFieldValueSetter;
            _decimalFormFieldValueSetter = decimalFormFieldValueSetter;
            _imageFormFieldValueSetter = imageFormFieldValueSetter;
            _integerFormFieldValueSetter = integerFormFieldValueSetter;
            _listFormFieldValueSetter = listFormFieldValueSetter;
            _passFailNaFormFieldValueSetter = passFailNaFormFieldValueSetter;
            _readOnlyDateFormFieldValueSetter = readOnlyDateFormFieldValueSetter;
            _readOnlyDateTimeFormFieldValueSetter = readOnlyDateTimeFormFieldValueSetter;
            _readOnlyDecimalFormFieldValueSetter = readOnlyDecimalFormFieldValueSetter;
            _readOnlyIntegerFormFieldValueSetter = readOnlyIntegerFormFieldValueSetter;
            _readOnlyTextFormFieldValueSetter = readOnlyTextFormFieldValueSetter;
            _readOnlyTimeFormFieldValueSetter = readOnlyTimeFormFieldValueSetter;
            _signatureFormFieldValueSetter = signatureFormFieldValueSetter;
            _teamListFormFieldValueSetter = teamListFormFieldValueSetter;
            _textFormFieldValueSetter = textFormFieldValueSetter;
            _timeFormFieldValueSetter = timeFormFieldValueSetter;
            _userListFormFieldValueSetter = userListFormFieldValueSetter;

            _cultureManager = cultureManager;
            _passFailNaEnumConverter = passFailNaEnumConverter;
        }

        /// <summary>
        /// Matches on ContentType and then on the requested TFormFieldValue through when guards,
        /// trying cases in order until the first one matches. The guard on typeof(TFormFieldValue)
        /// is what pairs each cast to IFormFieldValueSetter&lt;TFormFieldValue&gt; with the setter
        /// it picks. For example, a Decimal template requested with string skips the decimal, float
        /// and double cases and lands on the string case, which wraps _decimalFormFieldValueSetter
        /// so that "2.5" becomes 2.5m.
        /// </summary>
        public IFormFieldValueSetter<TFormFieldValue> GetFormFieldValueSetter<TFormFieldValue>(IFormFieldTemplate fieldTemplate)
        {
            // Checked before ContentType is read in the switch.
            fieldTemplate.AssertNotNull(nameof(fieldTemplate));

            switch (fieldTemplate.ContentType)
            {
                case FormFieldTemplateContentType.Checkbox when typeof(TFormFieldValue) == typeof(string):
                    return (IFormFieldValueSetter<TFormFieldValue>)_checkboxFormFieldValueSetter;

                case FormFieldTemplateContentType.Date when typeof(TFormFieldValue) == typeof(DateTime):
                    return (IFormFieldValueSetter<TFormFieldValue>)_dateFormFieldValueSetter;

                case FormFieldTemplateContentType.Date when typeof(TFormFieldValue) == typeof(string):
                    // A new decorator is built on each call, so two requests for the same field
                    // get separate wrappers around the one shared date setter.
                    return (IFormFieldValueSetter<TFormFieldValue>)new LambdaConvertedFormFieldValueSetterDecorator<string, DateTime>(
                        _dateFormFieldValueSetter,
                        ParseDateTimeString);

                case FormFieldTemplateContentType.DateTime when typeof(TFormFieldValue) == typeof(DateTime):
                    return (IFormFieldValueSetter<TFormFieldValue>)_dateTimeFormFieldValueSetter;

                case FormFieldTemplateContentType.DateTime when typeof(TFormFieldValue) == typeof(string):
                    // Uses the same parser as the Date string case; the decorator carries the
                    // parsed DateTime through unchanged, with any date-only text giving midnight.
                    return (IFormFieldValueSetter<TFormFieldValue>)new LambdaConvertedFormFieldValueSetterDecorator<string, DateTime>(
                        _dateTimeFormFieldValueSetter,
                        ParseDateTimeString);

                case FormFieldTemplateContentType.Decimal when typeof(TFormFieldValue) == typeof(decimal):
                    return (IFormFieldValueSetter<TFormFieldValue>)_decimalFormFieldValueSetter;

                case FormFieldTemplateContentType.Decimal when typeof(TFormFieldValue) == typeof(float):
                    // Casting float to decimal throws OverflowException for NaN, infinities or
                    // values outside decimal's range, whenever the decorator runs this conversion.
                    return (IFormFieldValueSetter<TFormFieldValue>)new LambdaConvertedFormFieldValueSetterDecorator<float, decimal>(
                        _decimalFormFieldValueSetter,
                        v => (decimal)v);

                case FormFieldTemplateContentType.Decimal when typeof(TFormFieldValue) == typeof(double):
                    // Same rule as the float case: NaN, infinities and out-of-range doubles make
                    // the cast throw.
                    return (IFormFieldValueSetter<TFormFieldValue>)new LambdaConvertedFormFieldValueSetterDecorator<double, decimal>(
                        _decimalFormFieldValueSetter,
                        v => (decimal)v);

                case FormFieldTemplateContentType.Decimal when typeof(TFormFieldValue) == typeof(string):
                    // double.Parse reads the text in the current thread culture and throws on
                    // null, empty or non-numeric input. The result is then cast to decimal, so
                    // precision is bounded by double and a string with more significant digits
                    // than a double holds is rounded before it reaches the setter.
                    return (IFormFieldValueSetter<TFormFieldValue>)new LambdaConvertedFormFieldValueSetterDecorator<string, decimal>(
                        _decimalFormFieldValueSetter,
                        v => (decimal)double.Parse(v));

                case FormFieldTemplateContentType.Image when typeof(TFormFieldValue) == typeof(IImageWrapper):
                    return (IFormFieldValueSetter<TFormFieldValue>)_imageFormFieldValueSetter;

                // Integer fields use long natively; int and string callers are converted to long
                // below.
                case FormFieldTemplateContentType.Integer when typeof(TFormFieldValue) == typeof(long):
                    return (IFormFieldValueSetter<TFormFieldValue>)_integerFormFieldValueSetter;

                case FormFieldTemplateContentType.Integer when typeof(TFormFieldValue) == typeof(int):
                    // int widens to long without loss, so this conversion never fails.
                    return (IFormFieldValueSetter<TFormFieldValue>)new LambdaConvertedFormFieldValueSetterDecorator<int, long>(
                        _integerFormFieldValueSetter,
                        i => i);

                case FormFieldTemplateContentType.Integer when typeof(TFormFieldValue) == typeof(string):
                    // long.Parse uses the current thread culture and throws on null, non-numeric
                    // text or anything outside the long range, such as the value one above
                    // long.MaxValue.
                    return (IFormFieldValueSetter<TFormFieldValue>)new LambdaConvertedFormFieldValueSetterDecorator<string, long>(
                        _integerFormFieldValueSetter,
                        long.Parse);

                case FormFieldTemplateContentType.List when typeof(TFormFieldValue) == typeof(IEnumerable<string>):
                    return (IFormFieldValueSetter<TFormFieldValue>)_listFormFieldValueSetter;

                // String list values use the injected decorator field rather than a lambda created
                // here.
                case FormFieldTemplateContentType.List when typeof(TFormFieldValue) == typeof(string):
                    return (IFormFieldValueSetter<TFormFieldValue>)_convertedListFormFieldValueSetterDecorator;

                case FormFieldTemplateContentType.PassFailNa when typeof(TFormFieldValue) == typeof(PassFailNa):
                    return (IFormFieldValueSetter<TFormFieldValue>)_passFailNaFormFieldValueSetter;

                case FormFieldTemplateContentType.PassFailNa when typeof(TFormFieldValue) == typeof(string):
                    // Null is replaced by an empty string before FromString is called.
                    // ToPresentationEnumType then maps the Business PassFailNa to the type the
                    // setter takes; what an empty or unrecognised string maps to is decided by the
                    // converter.
                    return (IFormFieldValueSetter<TFormFieldValue>)new LambdaConvertedFormFieldValueSetterDecorator<string, PassFailNa>(
                        _passFailNaFormFieldValueSetter,
                        v => _passFailNaEnumConverter.FromString(v ?? string.Empty).ToPresentationEnumType());

                // Read-only date, date-time and time fields accept only DateTime, and read-only
                // text accepts only string. Asking for them with another type, such as a string
                // for ReadOnlyDate, falls through to the default case and throws.
                case FormFieldTemplateContentType.ReadOnlyDate when typeof(TFormFieldValue) == typeof(DateTime):
                    return (IFormFieldValueSetter<TFormFieldValue>)_readOnlyDateFormFieldValueSetter;

                case FormFieldTemplateContentType.ReadOnlyDateTime when typeof(TFormFieldValue) == typeof(DateTime):
                    return (IFormFieldValueSetter<TFormFieldValue>)_readOnlyDateTimeFormFieldValueSetter;

                case FormFieldTemplateContentType.ReadOnlyDecimal when typeof(TFormFieldValue) == typeof(decimal):
                    return (IFormFieldValueSetter<TFormFieldValue>)_readOnlyDecimalFormFieldValueSetter;

                // Read-only decimals accept float and double through the same casts as editable
                // decimals, but unlike Decimal they have no string case.
                case FormFieldTemplateContentType.ReadOnlyDecimal when typeof(TFormFieldValue) == typeof(float):
                    return (IFormFieldValueSetter<TFormFieldValue>)new LambdaConvertedFormFieldValueSetterDecorator<float, decimal>(
                        _readOnlyDecimalFormFieldValueSetter,
                        v => (decimal)v);

                case FormFieldTemplateContentType.ReadOnlyDecimal when typeof(TFormFieldValue) == typeof(double):
                    return (IFormFieldValueSetter<TFormFieldValue>)new LambdaConvertedFormFieldValueSetterDecorator<double, decimal>(
                        _readOnlyDecimalFormFieldValueSetter,
                        v => (decimal)v);

                case FormFieldTemplateContentType.ReadOnlyInteger when typeof(TFormFieldValue) == typeof(long):
                    return (IFormFieldValueSetter<TFormFieldValue>)_readOnlyIntegerFormFieldValueSetter;

                // Widening as in the editable Integer case; read-only integers have no string
                // case, so a string request throws.
                case FormFieldTemplateContentType.ReadOnlyInteger when typeof(TFormFieldValue) == typeof(int):
                    return (IFormFieldValueSetter<TFormFieldValue>)new LambdaConvertedFormFieldValueSetterDecorator<int, long>(
                        _readOnlyIntegerFormFieldValueSetter,
                        i => i);

                case FormFieldTemplateContentType.ReadOnlyText when typeof(TFormFieldValue) == typeof(string):
                    return (IFormFieldValueSetter<TFormFieldValue>)_readOnlyTextFormFieldValueSetter;

                case FormFieldTemplateContentType.ReadOnlyTime when typeof(TFormFieldValue) == typeof(DateTime):
                    return (IFormFieldValueSetter<TFormFieldValue>)_readOnlyTimeFormFieldValueSetter;

                case FormFieldTemplateContentType.Signature when typeof(TFormFieldValue) == typeof(IImageWrapper):
                    return (IFormFieldValueSetter<TFormFieldValue>)_signatureFormFieldValueSetter;

                // TeamList and UserList pair the domain type, ITeam or IUser, with the direct
                // setter and pair string with the injected converted decorator.
                case FormFieldTemplateContentType.TeamList when typeof(TFormFieldValue) == typeof(ITeam):
                    return (IFormFieldValueSetter<TFormFieldValue>)_teamListFormFieldValueSetter;

                case FormFieldTemplateContentType.TeamList when typeof(TFormFieldValue) == typeof(string):
                    return (IFormFieldValueSetter<TFormFieldValue>)_convertedTeamListFormFieldValueSetterDecorator;

                case FormFieldTemplateContentType.Text when typeof(TFormFieldValue) == typeof(string):
                    return (IFormFieldValueSetter<TFormFieldValue>)_textFormFieldValueSetter;

                case FormFieldTemplateContentType.Time when typeof(TFormFieldValue) == typeof(DateTime):
                    return (IFormFieldValueSetter<TFormFieldValue>)_timeFormFieldValueSetter;

                case FormFieldTemplateContentType.Time when typeof(TFormFieldValue) == typeof(string):
                    return (IFormFieldValueSetter<TFormFieldValue>)new LambdaConvertedFormFieldValueSetterDecorator<string, DateTime>(
                        _timeFormFieldValueSetter,
                        ParseDateTimeString);

                case FormFieldTemplateContentType.UserList when typeof(TFormFieldValue) == typeof(IUser):
                    return (IFormFieldValueSetter<TFormFieldValue>)_userListFormFieldValueSetter;

                case FormFieldTemplateContentType.UserList when typeof(TFormFieldValue) == typeof(string):
                    return (IFormFieldValueSetter<TFormFieldValue>)_convertedUserListFormFieldValueSetterDecorator;

                // Reached both for content types with no case and for known content types
                // requested with an unsupported value type. The message names only the content
                // type, so an Image field requested as string reports just Image.
                default:
                    throw new Exception("No value setter configured for content type " + fieldTemplate.ContentType);
            }
        }

        /// <summary>
        /// Shared by the Date, DateTime and Time string cases. It first tries the culture from
        /// _cultureManager with DateTimeStyles.None; if that fails, DateTime.Parse retries with the
        /// current thread culture. That retry throws FormatException when neither culture can read
        /// the text, and ArgumentNullException for null.
        /// </summary>
        private DateTime ParseDateTimeString(string dateTime)
        {
            return DateTime.TryParse(dateTime, _cultureManager.CurrentCulture, DateTimeStyles.None, out DateTime result) ? result : DateTime.Parse(dateTime);
        }
    }
}

/*
 * Picks the picker setter that matches a form field template's content type. The constructor takes
 * one factory delegate for each of eight content types, checks each with AssertNotNull and stores
 * it. GetFieldPickerSetter then switches on ContentType and calls the matching factory on every
 * request. Whether callers get a shared or a fresh setter therefore depends on how each delegate
 * was supplied. Any other content type makes the lookup throw.
 */
using System;
using Business.Contract.Model.Form.Field;
using Common.Extension;

namespace Presentation.ViewModel.FormViewer.Control.FieldPickerSetter
{
    public class FieldPickerSetterProvider : IFieldPickerSetterProvider
    {
        /// <summary>
        /// Factories are kept instead of setter instances, so none runs at construction and each
        /// lookup gets whatever the delegate produces at call time.
        /// </summary>
        private readonly Func<DateFieldPickerSetter> _dateFieldPickerSetterFactory;
        private readonly Func<DateTimeFieldPickerSetter> _dateTimeFieldPickerSetterFactory;
        private readonly Func<LinkFieldPickerSetter> _linkFieldPickerSetterFactory;
        private readonly Func<ListFieldPickerSetter> _listFieldPickerSetterFactory;
        private readonly Func<SignatureFieldPickerSetter> _signatureFieldPickerSetterFactory;
        private readonly Func<TeamListFieldPickerSetter> _teamListFieldPickerSetterFactory;
        private readonly Func<TimeFieldPickerSetter> _timeFieldPickerSetterFactory;
        private readonly Func<UserListFieldPickerSetter> _userListFieldPickerSetterFactory;

        public FieldPickerSetterProvider(Func<DateFieldPickerSetter> dateFieldPickerSetterFactory,
                                         Func<DateTimeFieldPickerSetter> dateTimeFieldPickerSetterFactory,
                                         Func<LinkFieldPickerSetter> linkFieldPickerSetterFactory,
                                         Func<ListFieldPickerSetter> listFieldPickerSetterFactory,
                                         Func<SignatureFieldPickerSetter> signatureFieldPickerSetterFactory,
                                         Func<TeamListFieldPickerSetter> teamListFieldPickerSetterFactory,
                                         Func<TimeFieldPickerSetter> timeFieldPickerSetterFactory,
                                         Func<UserListFieldPickerSetter> userListFieldPickerSetterFactory)
        {
            // Every factory is checked up front because GetFieldPickerSetter invokes them with no
            // further null checks.
            dateFieldPickerSetterFactory.AssertNotNull(nameof(dateFieldPickerSetterFactory));
            dateTimeFieldPickerSetterFactory.AssertNotNull(nameof(dateTimeFieldPickerSetterFactory));
            linkFieldPickerSetterFactory.AssertNotNull(nameof(linkFieldPickerSetterFactory));
            listFieldPickerSetterFactory.AssertNotNull(nameof(listFieldPickerSetterFactory));
            signatureFieldPickerSetterFactory.AssertNotNull(nameof(signatureFieldPickerSetterFactory));
            teamListFieldPickerSetterFactory.AssertNotNull(nameof(teamListFieldPickerSetterFactory));
            timeFieldPickerSetterFactory.AssertNotNull(nameof(timeFieldPickerSetterFactory));
            userListFieldPickerSetterFactory.AssertNotNull(nameof(userListFieldPickerSetterFactory));

            _dateFieldPickerSetterFactory = dateFieldPickerSetterFactory;
            _dateTimeFieldPickerSetterFactory = dateTimeFieldPickerSetterFactory;
            _linkFieldPickerSetterFactory = linkFieldPickerSetterFactory;
            _listFieldPickerSetterFactory = listFieldPickerSetterFactory;
            _signatureFieldPickerSetterFactory = signatureFieldPickerSetterFactory;
            _teamListFieldPickerSetterFactory = teamListFieldPickerSetterFactory;
            _timeFieldPickerSetterFactory = timeFieldPickerSetterFactory;
            _userListFieldPickerSetterFactory = userListFieldPickerSetterFactory;
        }

        /// <summary>
        /// A null fieldTemplate fails with NullReferenceException when ContentType is read, before
        /// any factory runs.
        /// </summary>
        public IFieldPickerSetter GetFieldPickerSetter(IFormFieldTemplate fieldTemplate)
        {
            // Example: a template whose ContentType is TeamList returns the result of
            // _teamListFieldPickerSetterFactory, and the other seven factories are not invoked.
            switch (fieldTemplate.ContentType)
            {
                case FormFieldTemplateContentType.Date:
                    return _dateFieldPickerSetterFactory();
                case FormFieldTemplateContentType.DateTime:
                    return _dateTimeFieldPickerSetterFactory();
                case FormFieldTemplateContentType.Link:
                    return _linkFieldPickerSetterFactory();
                case FormFieldTemplateContentType.List:
                    return _listFieldPickerSetterFactory();
                case FormFieldTemplateContentType.Signature:
                    return _signatureFieldPickerSetterFactory();
                case FormFieldTemplateContentType.TeamList:
                    return _teamListFieldPickerSetterFactory();
                case FormFieldTemplateContentType.Time:
                    return _timeFieldPickerSetterFactory();
                case FormFieldTemplateContentType.UserList:
                    return _userListFieldPickerSetterFactory();
                // Any ContentType outside these eight cases ends in NotImplementedException.
                // Supporting another type needs a constructor parameter, a field and a case here.
                default:
                    throw new NotImplementedException();
            }
        }
    }
}

/*
 * Declares one creation method for each kind of form field history metadata, and each returns its
 * own metadata interface. Most methods accept an optional IDataInputInfo. The numeric, text, empty
 * and date or time variants also accept an optional IComputationInfo, and both of these default to
 * null. The creator variants need the team, the user or the creation time. The drawing, external
 * reference, location and process client id variants take no input.
 */
using Business.Contract.Model.Common.Field.History.MetaData;

namespace Business.Contract.Factory.Form.Field.History.MetaData
{
    using System;
    using System.Collections.Generic;
    using Common.Contract;
    using Model.Form.Field.MetaData;
    using Model.Team;
    using Model.User;

    public interface IFormFieldHistoryMetaDataFactory
    {
        IEmptyFormFieldHistoryMetaData CreateEmptyFormFieldHistoryMetaData(IDataInputInfo dataInputInfo = null, IComputationInfo computationInfo = null);
        ICheckboxFormFieldHistoryMetaData CreateCheckboxFormFieldHistoryMetaData(IDataInputInfo dataInputInfo = null);
        ICreatedByTeamFormFieldHistoryMetaData CreateCreatedByTeamFormFieldHistoryMetaData(ITeam team);
        ICreatedByUserFormFieldHistoryMetaData CreateCreatedByUserFormFieldHistoryMetaData(IUser user);
        ICreatedDateFormFieldHistoryMetaData CreateCreatedDateFormFieldHistoryMetaData(DateTime createdDateTime);
        IDecimalFormFieldHistoryMetaData CreateDecimalFormFieldHistoryMetaData(IDataInputInfo dataInputInfo = null, IComputationInfo computationInfo = null);
        IDrawingFormFieldHistoryMetaData CreateDrawingFormFieldHistoryMetaData();
        IExternalReferenceFormFieldHistoryMetaData CreateExternalReferenceFormFieldHistoryMetaData();
        /// <summary>
        /// Width and height are uint, so negative sizes cannot be passed; the geolocation capture
        /// and the data input info are optional.
        /// </summary>
        IImageFormFieldHistoryMetaData CreateImageFormFieldHistoryMetaData(FileFormatType fileFormatType, Model.Common.ImageSource imageSource, uint width, uint height, Model.Common.GeolocationCapture? geolocationCapture = null, IDataInputInfo dataInputInfo = null);
        IIntegerFormFieldHistoryMetaData CreateIntegerFormFieldHistoryMetaData(IDataInputInfo dataInputInfo = null, IComputationInfo computationInfo = null);
        /// <summary>
        /// Takes issue, process and document id sequences plus the LinkEvent changes, all of them
        /// required; only the data input info is optional.
        /// </summary>
        ILinkFormFieldHistoryMetaData CreateLinkFormFieldHistoryMetaData(IEnumerable<string> issueIds, IEnumerable<string> processIds, IEnumerable<string> documentIds, IEnumerable<LinkEvent> changes, IDataInputInfo dataInputInfo = null);
        IReadOnlyDecimalFormFieldHistoryMetaData CreateReadOnlyDecimalFormFieldHistoryMetaData(IDataInputInfo dataInputInfo = null, IComputationInfo computationInfo = null);
        /// <summary>
        /// Unlike the editable image variant, read-only image metadata takes only the file format,
        /// with no size, source or data input info.
        /// </summary>
        IReadOnlyImageFormFieldHistoryMetaData CreateReadOnlyImageFormFieldHistoryMetaData(FileFormatType fileFormatType);
        IReadOnlyIntegerFormFieldHistoryMetaData CreateReadOnlyIntegerFormFieldHistoryMetaData(IDataInputInfo dataInputInfo = null, IComputationInfo computationInfo = null);
        IReadOnlyTextFormFieldHistoryMetaData CreateReadOnlyTextFormFieldHistoryMetaData(IDataInputInfo dataInputInfo = null, IComputationInfo computationInfo = null);
        ITextFormFieldHistoryMetaData CreateTextFormFieldHistoryMetaData(IDataInputInfo dataInputInfo = null, IComputationInfo computationInfo = null);
        /// <summary>
        /// Signature metadata takes a format and a uint width and height but, unlike image
        /// metadata, no image source or geolocation.
        /// </summary>
        ISignatureFormFieldHistoryMetaData CreateSignatureeFormFieldHistoryMetaData(FileFormatType fileFormatType, uint width, uint height, IDataInputInfo dataInputInfo = null);
        /// <summary>
        /// The team list and user list variants each take a single required team or user.
        /// </summary>
        ITeamListFormFieldHistoryMetaData CreateTeamListFormFieldHistoryMetaData(ITeam team, IDataInputInfo dataInputInfo = null);
        IUserListFormFieldHistoryMetaData CreateUserListFormFieldHistoryMetaData(IUser user, IDataInputInfo dataInputInfo = null);
        /// <summary>
        /// List metadata takes a preset id and item strings; the value is typed as object and
        /// defaults to null.
        /// </summary>
        IListFormFieldHistoryMetaData CreateListFormFieldHistoryMetaData(string presetId, IEnumerable<string> items, object value = null, IDataInputInfo dataInputInfo = null);
        ILocationFormFieldHistoryMetaData CreateLocationFormFieldHistoryMetaData();
        IPassFailNaFormFieldHistoryMetaData CreatePassFailNaFormFieldHistoryMetaData(IDataInputInfo dataInputInfo = null);
        IProcessClientIdFormFieldHistoryMetaData CreateProcessClientIdFormFieldHistoryMetaData();
        /// <summary>
        /// The date, date-time and time variants, both editable and read-only, require a DateTime?
        /// argument that may itself be null, ahead of their optional infos.
        /// </summary>
        IDateFormFieldHistoryMetaData CreateDateFormFieldHistoryMetaData(DateTime? date, IDataInputInfo dataInputInfo = null, IComputationInfo computationInfo = null);
        IDateTimeFormFieldHistoryMetaData CreateDateTimeFormFieldHistoryMetaData(DateTime? dateTime, IDataInputInfo dataInputInfo = null, IComputationInfo computationInfo = null);
        ITimeFormFieldHistoryMetaData CreateTimeFormFieldHistoryMetaData(DateTime? time, IDataInputInfo dataInputInfo = null, IComputationInfo computationInfo = null);
        IReadOnlyDateFormFieldHistoryMetaData CreateReadOnlyDateFormFieldHistoryMetaData(DateTime? date, IDataInputInfo dataInputInfo = null, IComputationInfo computationInfo = null);
        IReadOnlyDateTimeFormFieldHistoryMetaData CreateReadOnlyDateTimeFormFieldHistoryMetaData(DateTime? dateTime, IDataInputInfo dataInputInfo = null, IComputationInfo computationInfo = null);
        IReadOnlyTimeFormFieldHistoryMetaData CreateReadOnlyTimeFormFieldHistoryMetaData(DateTime? time, IDataInputInfo dataInputInfo = null, IComputationInfo computationInfo = null);
    }
}

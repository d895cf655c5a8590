/*
 * Declares one factory method for each kind of issue field history metadata, including read-only
 * variants of the decimal, image, integer, text, date, date-time and time kinds. Most methods take
 * the field-specific values first and then an optional IDataInputInfo. Kinds whose values can be
 * computed also take an optional IComputationInfo. Every optional argument defaults to null, so a
 * caller only passes what it has.
 */
using Business.Contract.Model.Common.Field.History.MetaData;
using Business.Contract.Model.Issue.Field.MetaData;

namespace Business.Contract.Factory.Issue.Field.History.MetaData
{
    using System;
    using System.Collections.Generic;
    using Common.Contract;
    using Model.Common;
    using Model.Common.Field.History.MetaData;
    using Model.Team;
    using Model.User;

    /// <summary>
    /// Issue counterpart of the form field metadata factory. It has no drawing, external reference,
    /// location or process client id variants.
    /// </summary>
    public interface IIssueFieldHistoryMetaDataFactory
    {
        /// <summary>
        /// Both arguments are optional, so a bare call with no arguments is valid.
        /// </summary>
        IEmptyIssueFieldHistoryMetaData CreateEmptyIssueFieldHistoryMetaData(IDataInputInfo dataInputInfo = null, IComputationInfo computationInfo = null);
        /// <summary>
        /// Checkbox takes input info but no computation info, unlike the decimal, integer and text
        /// methods.
        /// </summary>
        ICheckboxIssueFieldHistoryMetaData CreateCheckboxIssueFieldHistoryMetaData(IDataInputInfo dataInputInfo = null);
        /// <summary>
        /// The created-by team, user and date methods take a single required value and have no
        /// IDataInputInfo parameter.
        /// </summary>
        ICreatedByTeamIssueFieldHistoryMetaData CreateCreatedByTeamIssueFieldHistoryMetaData(ITeam team);
        ICreatedByUserIssueFieldHistoryMetaData CreateCreatedByUserIssueFieldHistoryMetaData(IUser user);
        ICreatedDateIssueFieldHistoryMetaData CreateCreatedDateIssueFieldHistoryMetaData(DateTime createdDateTime);
        IDecimalIssueFieldHistoryMetaData CreateDecimalIssueFieldHistoryMetaData(IDataInputInfo dataInputInfo = null, IComputationInfo computationInfo = null);
        /// <summary>
        /// Width and height are unsigned, so negative sizes cannot be passed. Geolocation is
        /// optional.
        /// </summary>
        IImageIssueFieldHistoryMetaData CreateImageIssueFieldHistoryMetaData(FileFormatType fileFormatType, ImageSource imageSource, uint width, uint height, GeolocationCapture? geolocationCapture = null, IDataInputInfo dataInputInfo = null);
        IIntegerIssueFieldHistoryMetaData CreateIntegerIssueFieldHistoryMetaData(IDataInputInfo dataInputInfo = null, IComputationInfo computationInfo = null);
        /// <summary>
        /// The three id sequences and the LinkEvent changes are all required, with no defaults;
        /// only the input info is optional.
        /// </summary>
        ILinkIssueFieldHistoryMetaData CreateLinkIssueFieldHistoryMetaData(IEnumerable<string> issueIds, IEnumerable<string> processIds, IEnumerable<string> documentIds, IEnumerable<LinkEvent> changes, IDataInputInfo dataInputInfo = null);
        IReadOnlyDecimalIssueFieldHistoryMetaData CreateReadOnlyDecimalIssueFieldHistoryMetaData(IDataInputInfo dataInputInfo = null, IComputationInfo computationInfo = null);
        /// <summary>
        /// Unlike the editable image method, this one needs only the file format: no source, size,
        /// geolocation or input info.
        /// </summary>
        IReadOnlyImageIssueFieldHistoryMetaData CreateReadOnlyImageIssueFieldHistoryMetaData(FileFormatType fileFormatType);
        IReadOnlyIntegerIssueFieldHistoryMetaData CreateReadOnlyIntegerIssueFieldHistoryMetaData(IDataInputInfo dataInputInfo = null, IComputationInfo computationInfo = null);
        IReadOnlyTextIssueFieldHistoryMetaData CreateReadOnlyTextIssueFieldHistoryMetaData(IDataInputInfo dataInputInfo = null, IComputationInfo computationInfo = null);
        ITextIssueFieldHistoryMetaData CreateTextIssueFieldHistoryMetaData(IDataInputInfo dataInputInfo = null, IComputationInfo computationInfo = null);
        /// <summary>
        /// Signature matches image in format and unsigned size, but has no image source or
        /// geolocation.
        /// </summary>
        ISignatureIssueFieldHistoryMetaData CreateSignatureIssueFieldHistoryMetaData(FileFormatType fileFormatType, uint width, uint height, IDataInputInfo dataInputInfo = null);
        /// <summary>
        /// Takes one team rather than a collection, although the metadata is for a team list field.
        /// </summary>
        ITeamListIssueFieldHistoryMetaData CreateTeamListIssueFieldHistoryMetaData(ITeam team, IDataInputInfo dataInputInfo = null);
        IUserListIssueFieldHistoryMetaData CreateUserListIssueFieldHistoryMetaData(IUser user, IDataInputInfo dataInputInfo = null);
        /// <summary>
        /// The value is untyped and defaults to null, so a list entry can be recorded with just a
        /// preset id and its items.
        /// </summary>
        IListIssueFieldHistoryMetaData CreateListIssueFieldHistoryMetaData(string presetId, IEnumerable<string> items, object value = null, IDataInputInfo dataInputInfo = null);
        /// <summary>
        /// Pass/fail/NA takes only optional input info.
        /// </summary>
        IPassFailNaIssueFieldHistoryMetaData CreatePassFailNaIssueFieldHistoryMetaData(IDataInputInfo dataInputInfo = null);
        /// <summary>
        /// The date is nullable so the history can record a cleared value.
        /// </summary>
        IDateIssueFieldHistoryMetaData CreateDateIssueFieldHistoryMetaData(DateTime? date, IDataInputInfo dataInputInfo = null, IComputationInfo computationInfo = null);
        IDateTimeIssueFieldHistoryMetaData CreateDateTimeIssueFieldHistoryMetaData(DateTime? dateTime, IDataInputInfo dataInputInfo = null, IComputationInfo computationInfo = null);
        /// <summary>
        /// A time of day is passed as a nullable DateTime, the same type used for the date and
        /// date-time methods.
        /// </summary>
        ITimeIssueFieldHistoryMetaData CreateTimeIssueFieldHistoryMetaData(DateTime? time, IDataInputInfo dataInputInfo = null, IComputationInfo computationInfo = null);
        /// <summary>
        /// The read-only date, date-time and time methods keep the same parameters as their
        /// editable counterparts, including computation info, unlike the read-only image method.
        /// </summary>
        IReadOnlyDateIssueFieldHistoryMetaData CreateReadOnlyDateIssueFieldHistoryMetaData(DateTime? date, IDataInputInfo dataInputInfo = null, IComputationInfo computationInfo = null);
        IReadOnlyDateTimeIssueFieldHistoryMetaData CreateReadOnlyDateTimeIssueFieldHistoryMetaData(DateTime? dateTime, IDataInputInfo dataInputInfo = null, IComputationInfo computationInfo = null);
        IReadOnlyTimeIssueFieldHistoryMetaData CreateReadOnlyTimeIssueFieldHistoryMetaData(DateTime? time, IDataInputInfo dataInputInfo = null, IComputationInfo computationInfo = null);
    }
}

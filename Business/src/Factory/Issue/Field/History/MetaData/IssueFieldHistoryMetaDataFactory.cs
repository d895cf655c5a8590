using System.Collections.Generic;
using System.Linq;
using Business.Contract.Factory.Issue.Field.History.MetaData;
using Business.Contract.Model.Common;
using Business.Contract.Model.Common.Field.History.MetaData;
using Business.Contract.Model.Issue.Field.MetaData;
using Business.Contract.Model.Team;
using Business.Contract.Model.User;
using Business.Model.Entity.Issue.Instance.Field.MetaData;
using Common.Contract;

namespace Business.Factory.Issue.Field.History.MetaData
{
    /// <summary>
    /// An implementation of <see cref="IIssueFieldHistoryMetaDataFactory" />
    /// </summary>
    internal class IssueFieldHistoryMetaDataFactory : IIssueFieldHistoryMetaDataFactory
    {
        /// <summary>
        /// Creates <see cref="ICheckboxIssueFieldHistoryMetaData" />
        /// </summary>
        /// <param name="dataInputInfo"> <see cref="IDataInputInfo" /> </param>
        /// <returns>
        /// An instance of <see cref="ICheckboxIssueFieldHistoryMetaData" />
        /// </returns>
        public ICheckboxIssueFieldHistoryMetaData CreateCheckboxIssueFieldHistoryMetaData(IDataInputInfo? dataInputInfo = null)
        {
            // Only the input info is kept, and it is null when left out. There is no computation
            // info for this kind of record.
            return new CheckboxIssueFieldHistoryMetaData
            {
                DataInputInfo = dataInputInfo
            };
        }

        /// <summary>
        /// Creates <see cref="ICreatedByTeamIssueFieldHistoryMetaData" />
        /// </summary>
        /// <param name="team">The team</param>
        /// <returns>
        /// An instance of <see cref="ICreatedByTeamIssueFieldHistoryMetaData" />
        /// </returns>
        public ICreatedByTeamIssueFieldHistoryMetaData CreateCreatedByTeamIssueFieldHistoryMetaData(ITeam? team)
        {
            // The data input info is fixed to DataInputInfo.ReadOnly, whatever the caller has,
            // because the creating team is set by the system and not typed in by a user. A null
            // team gives a null TeamId rather than an exception, so the record can still be built
            // when the team is not known.
            return new CreatedByTeamIssueFieldHistoryMetaData
            {
                DataInputInfo = DataInputInfo.ReadOnly,
                TeamId = team?.Id
            };
        }

        /// <summary>
        /// Creates <see cref="ICreatedByUserIssueFieldHistoryMetaData" />
        /// </summary>
        /// <param name="user">The user</param>
        /// <returns>
        /// An instance of <see cref="ICreatedByUserIssueFieldHistoryMetaData" />
        /// </returns>
        public ICreatedByUserIssueFieldHistoryMetaData CreateCreatedByUserIssueFieldHistoryMetaData(IUser? user)
        {
            // As with the creating team, the input info is always DataInputInfo.ReadOnly. A null
            // user is allowed and leaves UserId null.
            return new CreatedByUserIssueFieldHistoryMetaData
            {
                DataInputInfo = DataInputInfo.ReadOnly,
                UserId = user?.Id
            };
        }

        /// <summary>
        /// Creates <see cref="ICreatedDateIssueFieldHistoryMetaData" />
        /// </summary>
        /// <param name="createdDateTime">The date time</param>
        /// <returns>
        /// An instance of <see cref="ICreatedDateIssueFieldHistoryMetaData" />
        /// </returns>
        public ICreatedDateIssueFieldHistoryMetaData CreateCreatedDateIssueFieldHistoryMetaData(System.DateTime createdDateTime)
        {
            // The created date is a non-nullable DateTime, so this record always carries a value,
            // unlike the date and time records below, which accept null. The input info is always
            // DataInputInfo.ReadOnly.
            return new CreatedDateIssueFieldHistoryMetaData
            {
                DataInputInfo = DataInputInfo.ReadOnly,
                DateTime = createdDateTime
            };
        }

        /// <summary>
        /// Creates <see cref="IDateIssueFieldHistoryMetaData" />
        /// </summary>
        /// <param name="date">The <see cref="System.DateTime" /></param>
        /// <param name="dataInputInfo"> <see cref="IDataInputInfo" /> </param>
        /// <param name="computationInfo"> <see cref="IComputationInfo" /> </param>
        /// <returns>
        /// An instance of <see cref="IDateIssueFieldHistoryMetaData" />
        /// </returns>
        public IDateIssueFieldHistoryMetaData CreateDateIssueFieldHistoryMetaData(
            System.DateTime? date,
            IDataInputInfo? dataInputInfo = null,
            IComputationInfo? computationInfo = null)
        {
            // A null date is kept, so the record can describe a cleared value. Input info and
            // computation info are optional and stay null when left out.
            return new DateIssueFieldHistoryMetaData
            {
                DataInputInfo = dataInputInfo,
                ComputationInfo = computationInfo,
                Date = date
            };
        }

        /// <summary>
        /// Creates <see cref="IDateTimeIssueFieldHistoryMetaData" />
        /// </summary>
        /// <param name="dateTime">The date time</param>
        /// <param name="dataInputInfo"> <see cref="IDataInputInfo" /> </param>
        /// <param name="computationInfo"> <see cref="IComputationInfo" /> </param>
        /// <returns>
        /// An instance of <see cref="IDateTimeIssueFieldHistoryMetaData" />
        /// </returns>
        public IDateTimeIssueFieldHistoryMetaData CreateDateTimeIssueFieldHistoryMetaData(
            System.DateTime? dateTime,
            IDataInputInfo? dataInputInfo = null,
            IComputationInfo? computationInfo = null)
        {
            // The same shape as the date record. The full DateTime is stored as given, with no
            // change to its kind or time zone.
            return new DateTimeIssueFieldHistoryMetaData
            {
                DataInputInfo = dataInputInfo,
                ComputationInfo = computationInfo,
                DateTime = dateTime
            };
        }

        /// <summary>
        /// Creates <see cref="IDecimalIssueFieldHistoryMetaData" />
        /// </summary>
        /// <param name="dataInputInfo"> <see cref="IDataInputInfo" /> </param>
        /// <param name="computationInfo"> <see cref="IComputationInfo" /> </param>
        /// <returns>
        /// An instance of <see cref="IDecimalIssueFieldHistoryMetaData" />
        /// </returns>
        public IDecimalIssueFieldHistoryMetaData CreateDecimalIssueFieldHistoryMetaData(IDataInputInfo? dataInputInfo = null, IComputationInfo? computationInfo = null)
        {
            // There is no value parameter. The record holds only how the number was entered or
            // computed, and both parts may be null.
            return new DecimalIssueFieldHistoryMetaData
            {
                DataInputInfo = dataInputInfo,
                ComputationInfo = computationInfo
            };
        }

        /// <summary>
        /// Creates <see cref="IEmptyIssueFieldHistoryMetaData" />
        /// </summary>
        /// <param name="dataInputInfo"> <see cref="IDataInputInfo" /> </param>
        /// <param name="computationInfo"> <see cref="IComputationInfo" /> </param>
        /// <returns>
        /// An instance of <see cref="IEmptyIssueFieldHistoryMetaData" />
        /// </returns>
        public IEmptyIssueFieldHistoryMetaData CreateEmptyIssueFieldHistoryMetaData(IDataInputInfo? dataInputInfo = null, IComputationInfo? computationInfo = null)
        {
            // The input info and computation info are optional, with nothing else to store.
            return new EmptyIssueFieldHistoryMetaData
            {
                DataInputInfo = dataInputInfo,
                ComputationInfo = computationInfo
            };
        }

        /// <summary>
        /// Creates <see cref="IImageIssueFieldHistoryMetaData" />
        /// </summary>
        /// <param name="fileFormatType"><see cref="FileFormatType" /></param>
        /// <param name="imageSource">
        /// The <see cref="ImageSource" />
        /// </param>
        /// <param name="width">The width</param>
        /// <param name="height">The height</param>
        /// <param name="geolocationCapture">
        /// The <see cref="GeolocationCapture" />
        /// </param>
        /// <param name="dataInputInfo"> <see cref="IDataInputInfo" /> </param>
        /// <returns>
        /// An instance of <see cref="IImageIssueFieldHistoryMetaData" />
        /// </returns>
        public IImageIssueFieldHistoryMetaData CreateImageIssueFieldHistoryMetaData(
            FileFormatType fileFormatType,
            ImageSource imageSource,
            uint width,
            uint height,
            GeolocationCapture? geolocationCapture = default,
            IDataInputInfo? dataInputInfo = null)
        {
            // Width and height are unsigned, so negative sizes cannot be passed; zero is accepted
            // as given. The geolocation capture is optional and stays null when left out. The file
            // format is stored under ImageType.
            return new ImageIssueFieldHistoryMetaData
            {
                DataInputInfo = dataInputInfo,
                ImageType = fileFormatType,
                GeolocationCapture = geolocationCapture,
                Height = height,
                ImageSource = imageSource,
                Width = width
            };
        }

        /// <summary>
        /// Creates <see cref="IIntegerIssueFieldHistoryMetaData" />
        /// </summary>
        /// <param name="dataInputInfo"> <see cref="IDataInputInfo" /> </param>
        /// <param name="computationInfo"> <see cref="IComputationInfo" /> </param>
        /// <returns>
        /// An instance of <see cref="IIntegerIssueFieldHistoryMetaData" />
        /// </returns>
        public IIntegerIssueFieldHistoryMetaData CreateIntegerIssueFieldHistoryMetaData(IDataInputInfo? dataInputInfo = null, IComputationInfo? computationInfo = null)
        {
            // The same as the decimal record: only the input info and computation info, both
            // nullable.
            return new IntegerIssueFieldHistoryMetaData
            {
                DataInputInfo = dataInputInfo,
                ComputationInfo = computationInfo
            };
        }

        /// <summary>
        /// Creates <see cref="ILinkIssueFieldHistoryMetaData" />
        /// </summary>
        /// <param name="issueIds">The issue ids</param>
        /// <param name="processIds">The process ids</param>
        /// <param name="documentIds">The document ids</param>
        /// <param name="changes">The changes</param>
        /// <param name="dataInputInfo"> <see cref="IDataInputInfo" /> </param>
        /// <returns>
        /// An instance of
        /// <see cref="ILinkIssueFieldHistoryMetaData" />
        /// </returns>
        public ILinkIssueFieldHistoryMetaData CreateLinkIssueFieldHistoryMetaData(
            IEnumerable<string> issueIds,
            IEnumerable<string> processIds,
            IEnumerable<string> documentIds,
            IEnumerable<LinkEvent> changes,
            IDataInputInfo? dataInputInfo = null)
        {
            // Each collection is copied with ToList, so later changes to a caller's sequence do
            // not reach the record, and a lazy query is run once, here. A null argument becomes an
            // empty list sized zero, never null, so readers can enumerate IssueIds, ProcessIds,
            // DocumentIds and Changes without checks. Order and duplicates from the input are kept
            // as given. For example, a null processIds and two issue ids give ProcessIds with
            // Count 0 and IssueIds with Count 2.
            return new LinkIssueFieldHistoryMetaData
            {
                DataInputInfo = dataInputInfo,
                IssueIds = issueIds?.ToList() ?? new List<string>(0),
                ProcessIds = processIds?.ToList() ?? new List<string>(0),
                DocumentIds = documentIds?.ToList() ?? new List<string>(0),
                Changes = changes?.ToList() ?? new List<LinkEvent>(0)
            };
        }

        /// <summary>
        /// Creates <see cref="IListIssueFieldHistoryMetaData" />
        /// </summary>
        /// <param name="presetId">The preset id</param>
        /// <param name="items">The items</param>
        /// <param name="value">The value</param>
        /// <param name="dataInputInfo"> <see cref="IDataInputInfo" /> </param>
        /// <returns>
        /// An instance of <see cref="IListIssueFieldHistoryMetaData" />
        /// </returns>
        public IListIssueFieldHistoryMetaData CreateListIssueFieldHistoryMetaData(
            string presetId,
            IEnumerable<string> items,
            object? value = null,
            IDataInputInfo? dataInputInfo = null)
        {
            // Items is copied with ToList and falls back to an empty list on null, as in the link
            // record. PresetId and Value are not treated this way: a null presetId or value is
            // stored as null, so readers of those two must allow for it.
            return new ListIssueFieldHistoryMetaData
            {
                DataInputInfo = dataInputInfo,
                Items = items?.ToList() ?? new List<string>(0),
                PresetId = presetId,
                Value = value
            };
        }

        /// <summary>
        /// Creates <see cref="IPassFailNaIssueFieldHistoryMetaData" />
        /// </summary>
        /// <param name="dataInputInfo"> <see cref="IDataInputInfo" /> </param>
        /// <returns>
        /// An instance of <see cref="IPassFailNaIssueFieldHistoryMetaData" />
        /// </returns>
        public IPassFailNaIssueFieldHistoryMetaData CreatePassFailNaIssueFieldHistoryMetaData(IDataInputInfo? dataInputInfo = null)
        {
            // Like the checkbox record, this holds only the optional input info.
            return new PassFailNaIssueFieldHistoryMetaData
            {
                DataInputInfo = dataInputInfo
            };
        }

        /// <summary>
        /// Creates <see cref="IReadOnlyDateIssueFieldHistoryMetaData" />
        /// </summary>
        /// <param name="date">The <see cref="System.DateTime" /></param>
        /// <param name="dataInputInfo"> <see cref="IDataInputInfo" /> </param>
        /// <param name="computationInfo"> <see cref="IComputationInfo" /> </param>
        /// <returns>
        /// An instance of
        /// <see cref="IReadOnlyDateIssueFieldHistoryMetaData" />
        /// </returns>
        public IReadOnlyDateIssueFieldHistoryMetaData CreateReadOnlyDateIssueFieldHistoryMetaData(
            System.DateTime? date,
            IDataInputInfo? dataInputInfo = null,
            IComputationInfo? computationInfo = null)
        {
            // Despite the read-only name, the input info comes from the caller and is null when
            // left out. It is not forced to DataInputInfo.ReadOnly the way it is for the
            // created-by records and the read-only image record.
            return new ReadOnlyDateIssueFieldHistoryMetaData
            {
                DataInputInfo = dataInputInfo,
                ComputationInfo = computationInfo,
                Date = date
            };
        }

        /// <summary>
        /// Creates <see cref="IReadOnlyDateTimeIssueFieldHistoryMetaData" />
        /// </summary>
        /// <param name="dateTime">The date time</param>
        /// <param name="dataInputInfo"> <see cref="IDataInputInfo" /> </param>
        /// <param name="computationInfo"> <see cref="IComputationInfo" /> </param>
        /// <returns>
        /// An instance of
        /// <see cref="IReadOnlyDateTimeIssueFieldHistoryMetaData" />
        /// </returns>
        public IReadOnlyDateTimeIssueFieldHistoryMetaData CreateReadOnlyDateTimeIssueFieldHistoryMetaData(
            System.DateTime? dateTime,
            IDataInputInfo? dataInputInfo = null,
            IComputationInfo? computationInfo = null)
        {
            // As with the read-only date, the caller's input info and computation info are stored
            // unchanged, and both may be null. A null dateTime is kept as null.
            return new ReadOnlyDateTimeIssueFieldHistoryMetaData
            {
                DataInputInfo = dataInputInfo,
                ComputationInfo = computationInfo,
                DateTime = dateTime
            };
        }

        /// <summary>
        /// Creates
        /// <see cref="IReadOnlyDecimalIssueFieldHistoryMetaData" />
        /// </summary>
        /// <param name="dataInputInfo"> <see cref="IDataInputInfo" /> </param>
        /// <param name="computationInfo"> <see cref="IComputationInfo" /> </param>
        /// <returns>
        /// An instance of <see cref="IReadOnlyDecimalIssueFieldHistoryMetaData" />
        /// </returns>
        public IReadOnlyDecimalIssueFieldHistoryMetaData CreateReadOnlyDecimalIssueFieldHistoryMetaData(IDataInputInfo? dataInputInfo = null, IComputationInfo? computationInfo = null)
        {
            // The caller's input info is stored unchanged, so a read-only decimal can carry null
            // input info unless the caller supplies one.
            return new ReadOnlyDecimalIssueFieldHistoryMetaData
            {
                DataInputInfo = dataInputInfo,
                ComputationInfo = computationInfo
            };
        }

        /// <summary>
        /// Creates <see cref="IReadOnlyImageIssueFieldHistoryMetaData" />
        /// </summary>
        /// <param name="fileFormatType"><see cref="FileFormatType" /></param>
        /// <returns>
        /// An instance of
        /// <see cref="IReadOnlyImageIssueFieldHistoryMetaData" />
        /// </returns>
        public IReadOnlyImageIssueFieldHistoryMetaData CreateReadOnlyImageIssueFieldHistoryMetaData(FileFormatType fileFormatType)
        {
            // Only the image type is recorded. Width, height, source and geolocation are left at
            // their defaults, and the input info is fixed to DataInputInfo.ReadOnly because there
            // is no parameter for it.
            return new ReadOnlyImageIssueFieldHistoryMetaData
            {
                DataInputInfo = DataInputInfo.ReadOnly,
                ImageType = fileFormatType
            };
        }

        /// <summary>
        /// Creates
        /// <see cref="IReadOnlyIntegerIssueFieldHistoryMetaData" />
        /// </summary>
        /// <param name="dataInputInfo"> <see cref="IDataInputInfo" /> </param>
        /// <param name="computationInfo"> <see cref="IComputationInfo" /> </param>
        /// <returns>
        /// An instance of <see cref="IReadOnlyIntegerIssueFieldHistoryMetaData" />
        /// </returns>
        public IReadOnlyIntegerIssueFieldHistoryMetaData CreateReadOnlyIntegerIssueFieldHistoryMetaData(IDataInputInfo? dataInputInfo = null, IComputationInfo? computationInfo = null)
        {
            // The same rule as the read-only decimal: nothing here sets the input info to
            // ReadOnly.
            return new ReadOnlyIntegerIssueFieldHistoryMetaData
            {
                DataInputInfo = dataInputInfo,
                ComputationInfo = computationInfo
            };
        }

        /// <summary>
        /// Creates <see cref="IReadOnlyTextIssueFieldHistoryMetaData" />
        /// </summary>
        /// <param name="dataInputInfo"> <see cref="IDataInputInfo" /> </param>
        /// <param name="computationInfo"> <see cref="IComputationInfo" /> </param>
        /// <returns>
        /// An instance of
        /// <see cref="IReadOnlyTextIssueFieldHistoryMetaData" />
        /// </returns>
        public IReadOnlyTextIssueFieldHistoryMetaData CreateReadOnlyTextIssueFieldHistoryMetaData(IDataInputInfo? dataInputInfo = null, IComputationInfo? computationInfo = null)
        {
            // The caller decides the input info and computation info, and both default to null.
            return new ReadOnlyTextIssueFieldHistoryMetaData
            {
                DataInputInfo = dataInputInfo,
                ComputationInfo = computationInfo
            };
        }

        /// <summary>
        /// Creates <see cref="IReadOnlyTimeIssueFieldHistoryMetaData" />
        /// </summary>
        /// <param name="time">The <see cref="System.DateTime" /></param>
        /// <param name="dataInputInfo"> <see cref="IDataInputInfo" /> </param>
        /// <param name="computationInfo"> <see cref="IComputationInfo" /> </param>
        /// <returns>
        /// An instance of <see cref="IReadOnlyTimeIssueFieldHistoryMetaData" />
        /// </returns>
        public IReadOnlyTimeIssueFieldHistoryMetaData CreateReadOnlyTimeIssueFieldHistoryMetaData(
            System.DateTime? time,
            IDataInputInfo? dataInputInfo = null,
            IComputationInfo? computationInfo = null)
        {
            // A null time is stored as null. Only the time-of-day use of this DateTime is implied
            // by the name; the code keeps the whole value.
            return new ReadOnlyTimeIssueFieldHistoryMetaData
            {
                DataInputInfo = dataInputInfo,
                ComputationInfo = computationInfo,
                Time = time
            };
        }

        /// <summary>
        /// Creates <see cref="ISignatureIssueFieldHistoryMetaData" />
        /// </summary>
        /// <param name="fileFormatType"><see cref="FileFormatType" /></param>
        /// <param name="width">The width</param>
        /// <param name="height">The height</param>
        /// <param name="dataInputInfo"> <see cref="IDataInputInfo" /> </param>
        /// <returns>
        /// An instance of <see cref="ISignatureIssueFieldHistoryMetaData" />
        /// </returns>
        public ISignatureIssueFieldHistoryMetaData CreateSignatureIssueFieldHistoryMetaData(
            FileFormatType fileFormatType,
            uint width,
            uint height,
            IDataInputInfo? dataInputInfo = null)
        {
            // Like the image record, but with no image source or geolocation. The sizes are
            // unsigned, and zero is stored as it is.
            return new SignatureIssueFieldHistoryMetaData
            {
                DataInputInfo = dataInputInfo,
                Height = height,
                ImageType = fileFormatType,
                Width = width
            };
        }

        /// <summary>
        /// Creates <see cref="ITeamListIssueFieldHistoryMetaData" />
        /// </summary>
        /// <param name="team">The team</param>
        /// <param name="dataInputInfo"> <see cref="IDataInputInfo" /> </param>
        /// <returns>
        /// An instance of <see cref="ITeamListIssueFieldHistoryMetaData" />
        /// </returns>
        public ITeamListIssueFieldHistoryMetaData CreateTeamListIssueFieldHistoryMetaData(ITeam? team, IDataInputInfo? dataInputInfo = null)
        {
            // Only the team id is kept, not the team object. A null team gives a null TeamId. The
            // input info is whatever the caller passes, and null when left out, unlike the
            // created-by-team record, which fixes it to ReadOnly.
            return new TeamListIssueFieldHistoryMetaData
            {
                DataInputInfo = dataInputInfo,
                TeamId = team?.Id
            };
        }

        /// <summary>
        /// Creates <see cref="ITextIssueFieldHistoryMetaData" />
        /// </summary>
        /// <param name="dataInputInfo"> <see cref="IDataInputInfo" /> </param>
        /// <param name="computationInfo"> <see cref="IComputationInfo" /> </param>
        /// <returns>
        /// An instance of <see cref="ITextIssueFieldHistoryMetaData" />
        /// </returns>
        public ITextIssueFieldHistoryMetaData CreateTextIssueFieldHistoryMetaData(IDataInputInfo? dataInputInfo = null, IComputationInfo? computationInfo = null)
        {
            // Only the input info and computation info are stored, and both default to null.
            return new TextIssueFieldHistoryMetaData
            {
                DataInputInfo = dataInputInfo,
                ComputationInfo = computationInfo
            };
        }

        /// <summary>
        /// Creates <see cref="ITimeIssueFieldHistoryMetaData" />
        /// </summary>
        /// <param name="time">The <see cref="System.DateTime" /></param>
        /// <param name="dataInputInfo"> <see cref="IDataInputInfo" /> </param>
        /// <param name="computationInfo"> <see cref="IComputationInfo" /> </param>
        /// <returns>
        /// An instance of <see cref="ITimeIssueFieldHistoryMetaData" />
        /// </returns>
        public ITimeIssueFieldHistoryMetaData CreateTimeIssueFieldHistoryMetaData(
            System.DateTime? time,
            IDataInputInfo? dataInputInfo = null,
            IComputationInfo? computationInfo = null)
        {
            // The time is stored as the full DateTime passed in, and null is allowed.
            return new TimeIssueFieldHistoryMetaData
            {
                DataInputInfo = dataInputInfo,
                ComputationInfo = computationInfo,
                Time = time
            };
        }

        /// <summary>
        /// Creates <see cref="IUserListIssueFieldHistoryMetaData" />
        /// </summary>
        /// <param name="user">The user</param>
        /// <param name="dataInputInfo"> <see cref="IDataInputInfo" /> </param>
        /// <returns>
        /// An instance of <see cref="IUserListIssueFieldHistoryMetaData" />
        /// </returns>
        public IUserListIssueFieldHistoryMetaData CreateUserListIssueFieldHistoryMetaData(IUser? user, IDataInputInfo? dataInputInfo = null)
        {
            // Only the user id is kept. A null user gives a null UserId, and the input info
            // defaults to null, not ReadOnly.
            return new UserListIssueFieldHistoryMetaData
            {
                DataInputInfo = dataInputInfo,
                UserId = user?.Id
            };
        }
    }
}

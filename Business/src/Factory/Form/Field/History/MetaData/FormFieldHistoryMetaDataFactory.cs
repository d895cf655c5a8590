/*
 * Creates the metadata objects that describe one history entry of a form field, with one method
 * per field kind. Each method returns a fresh concrete object through its contract interface. The
 * factory holds no state, so calls may come in any order. The eight methods with no dataInputInfo
 * parameter stamp DataInputInfo.ReadOnly: created-by team, created-by user, created date, drawing,
 * external reference, location, process client id and read-only image. Every other method stores
 * the caller's dataInputInfo, which is null when omitted. Where a method accepts computationInfo,
 * it stores it unchanged.
 */
using Business.Contract.Factory.Form.Field.History.MetaData;
using Business.Contract.Model.Common;
using Business.Contract.Model.Common.Field.History.MetaData;
using Business.Contract.Model.Form.Field.MetaData;
using Business.Contract.Model.Team;
using Business.Contract.Model.User;
using Business.Model.Entity.Form.Instance.Field.MetaData;
using Common.Contract;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Business.Factory.Form.Field.History.MetaData
{
    /// <summary>
    /// Implements IFormFieldHistoryMetaDataFactory with no fields and no constructor logic, so each
    /// result depends only on the arguments of that call.
    /// </summary>
    class FormFieldHistoryMetaDataFactory : IFormFieldHistoryMetaDataFactory
    {
        /// <summary>
        /// Only DataInputInfo is set, so a call with no argument gives metadata whose input info is
        /// null.
        /// </summary>
        public ICheckboxFormFieldHistoryMetaData CreateCheckboxFormFieldHistoryMetaData(IDataInputInfo dataInputInfo = null)
        {
            return new CheckboxFormFieldHistoryMetaData()
            {
                DataInputInfo = dataInputInfo
            };
        }

        /// <summary>
        /// A null team is accepted and yields a null TeamId. The input info is fixed to ReadOnly
        /// whatever team is passed.
        /// </summary>
        public ICreatedByTeamFormFieldHistoryMetaData CreateCreatedByTeamFormFieldHistoryMetaData(ITeam team)
        {
            return new CreatedByTeamFormFieldHistoryMetaData()
            {
                DataInputInfo = DataInputInfo.ReadOnly,
                TeamId = team?.Id
            };
        }

        /// <summary>
        /// As in the team variant, a null user gives a null UserId, and the input info is always
        /// ReadOnly.
        /// </summary>
        public ICreatedByUserFormFieldHistoryMetaData CreateCreatedByUserFormFieldHistoryMetaData(IUser user)
        {
            return new CreatedByUserFormFieldHistoryMetaData()
            {
                DataInputInfo = DataInputInfo.ReadOnly,
                UserId = user?.Id
            };
        }

        /// <summary>
        /// Takes a non-nullable DateTime, so a created date is always present. It is stored exactly
        /// as given and marked ReadOnly.
        /// </summary>
        public ICreatedDateFormFieldHistoryMetaData CreateCreatedDateFormFieldHistoryMetaData(DateTime createdDateTime)
        {
            return new CreatedDateFormFieldHistoryMetaData() 
            {
                DataInputInfo = DataInputInfo.ReadOnly,
                DateTime = createdDateTime
            };
        }

        /// <summary>
        /// A null date is stored as null. A non-null value keeps any time-of-day part, since
        /// nothing here truncates it.
        /// </summary>
        public IDateFormFieldHistoryMetaData CreateDateFormFieldHistoryMetaData(DateTime? date, IDataInputInfo dataInputInfo = null, IComputationInfo computationInfo = null)
        {
            return new DateFormFieldHistoryMetaData()
            {
                DataInputInfo = dataInputInfo,
                ComputationInfo = computationInfo,
                Date = date
            };
        }

        /// <summary>
        /// Like the date variant, but stores the full DateTime? in DateTime. Both the input info
        /// and the computation info default to null.
        /// </summary>
        public IDateTimeFormFieldHistoryMetaData CreateDateTimeFormFieldHistoryMetaData(DateTime? dateTime, IDataInputInfo dataInputInfo = null, IComputationInfo computationInfo = null)
        {
            return new DateTimeFormFieldHistoryMetaData()
            {
                DataInputInfo = dataInputInfo,
                ComputationInfo = computationInfo,
                DateTime = dateTime
            };
        }

        /// <summary>
        /// No numeric value is taken, so the metadata records only the input info and the
        /// computation info.
        /// </summary>
        public IDecimalFormFieldHistoryMetaData CreateDecimalFormFieldHistoryMetaData(IDataInputInfo dataInputInfo = null, IComputationInfo computationInfo = null)
        {
            return new DecimalFormFieldHistoryMetaData()
            {
                DataInputInfo = dataInputInfo,
                ComputationInfo = computationInfo
            };
        }

        /// <summary>
        /// Drawing history always reports read-only input and sets no computation info.
        /// </summary>
        public IDrawingFormFieldHistoryMetaData CreateDrawingFormFieldHistoryMetaData()
        {
            return new DrawingFormFieldHistoryMetaData()
            {
                DataInputInfo = DataInputInfo.ReadOnly
            };
        }

        /// <summary>
        /// Empty metadata carries no value, but it still stores the caller's input and computation
        /// info, both null by default.
        /// </summary>
        public IEmptyFormFieldHistoryMetaData CreateEmptyFormFieldHistoryMetaData(IDataInputInfo dataInputInfo = null, IComputationInfo computationInfo = null)
        {
                return new EmptyFormFieldHistoryMetaData()
                {
                    DataInputInfo = dataInputInfo,
                    ComputationInfo = computationInfo
                };
        }

        /// <summary>
        /// External reference history takes no arguments and is fixed to ReadOnly input.
        /// </summary>
        public IExternalReferenceFormFieldHistoryMetaData CreateExternalReferenceFormFieldHistoryMetaData()
        {
            return new ExternalReferenceFormFieldHistoryMetaData()
            {
                DataInputInfo = DataInputInfo.ReadOnly
            };
        }

        /// <summary>
        /// Width and height are uint, so they cannot be negative, and zero passes through
        /// unchanged. A null geolocationCapture is stored as null, and fileFormatType lands in
        /// ImageType.
        /// </summary>
        public IImageFormFieldHistoryMetaData CreateImageFormFieldHistoryMetaData(FileFormatType fileFormatType, ImageSource imageSource, uint width, uint height, GeolocationCapture? geolocationCapture = null, IDataInputInfo dataInputInfo = null)
        {
            return new ImageFormFieldHistoryMetaData()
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
        /// The integer counterpart of the decimal method: only the input info and the computation
        /// info are stored.
        /// </summary>
        public IIntegerFormFieldHistoryMetaData CreateIntegerFormFieldHistoryMetaData(IDataInputInfo dataInputInfo = null, IComputationInfo computationInfo = null)
        {
            return new IntegerFormFieldHistoryMetaData()
            {
                DataInputInfo = dataInputInfo,
                ComputationInfo = computationInfo
            };
        }

        /// <summary>
        /// Each id sequence and the change sequence is copied with ToList, so a lazy sequence is
        /// evaluated now and later changes to the caller's collections do not reach the metadata.
        /// For example, a null issueIds with processIds {"p1"} gives an empty IssueIds and a
        /// ProcessIds of ["p1"].
        /// </summary>
        public ILinkFormFieldHistoryMetaData CreateLinkFormFieldHistoryMetaData(IEnumerable<string> issueIds, IEnumerable<string> processIds, IEnumerable<string> documentIds, IEnumerable<LinkEvent> changes, IDataInputInfo dataInputInfo = null)
        {
            var formFieldHistoryMetaData = new LinkFormFieldHistoryMetaData()
            {
                DataInputInfo = dataInputInfo
            };
            // A null argument is replaced by an empty list created with capacity 0, so readers of
            // the result never see a null list.
            formFieldHistoryMetaData.IssueIds = issueIds?.ToList() ?? new List<string>(0);
            formFieldHistoryMetaData.ProcessIds = processIds?.ToList() ?? new List<string>(0);
            formFieldHistoryMetaData.DocumentIds = documentIds?.ToList() ?? new List<string>(0);
            formFieldHistoryMetaData.Changes = changes?.ToList() ?? new List<LinkEvent>(0);
            return formFieldHistoryMetaData;
        }

        /// <summary>
        /// value is typed object and stored untouched. presetId may be null, since nothing here
        /// checks it.
        /// </summary>
        public IListFormFieldHistoryMetaData CreateListFormFieldHistoryMetaData(string presetId, IEnumerable<string> items, object value = null, IDataInputInfo dataInputInfo = null)
        {
            var formFieldHistoryMetaData = new ListFormFieldHistoryMetaData() 
            { 
                DataInputInfo = dataInputInfo
            };
            // Items gets the same copy-or-empty treatment as the link lists, so a null items
            // argument yields an empty list.
            formFieldHistoryMetaData.Items = items?.ToList() ?? new List<string>(0);
            formFieldHistoryMetaData.PresetId = presetId;
            formFieldHistoryMetaData.Value = value;

            return formFieldHistoryMetaData;
        }

        /// <summary>
        /// Location history takes no arguments and is always marked ReadOnly.
        /// </summary>
        public ILocationFormFieldHistoryMetaData CreateLocationFormFieldHistoryMetaData()
        {
            return new LocationFormFieldHistoryMetaData()
            {
                DataInputInfo = DataInputInfo.ReadOnly
            };
        }

        /// <summary>
        /// Only the input info is stored; this method sets no result value.
        /// </summary>
        public IPassFailNaFormFieldHistoryMetaData CreatePassFailNaFormFieldHistoryMetaData(IDataInputInfo dataInputInfo = null)
        {
            return new PassFailNaFormFieldHistoryMetaData()
            {
                DataInputInfo = dataInputInfo
            };
        }

        /// <summary>
        /// Process client id history takes no arguments and is marked ReadOnly.
        /// </summary>
        public IProcessClientIdFormFieldHistoryMetaData CreateProcessClientIdFormFieldHistoryMetaData()
        {
            return new ProcessClientIdFormFieldHistoryMetaData()
            {
                DataInputInfo = DataInputInfo.ReadOnly
            };
        }

        /// <summary>
        /// Despite the read-only type, the input info comes from the caller and is not forced to
        /// ReadOnly. The date is stored as given, null included.
        /// </summary>
        public IReadOnlyDateFormFieldHistoryMetaData CreateReadOnlyDateFormFieldHistoryMetaData(DateTime? date, IDataInputInfo dataInputInfo = null, IComputationInfo computationInfo = null)
        {
            return new ReadOnlyDateFormFieldHistoryMetaData()
            {
                DataInputInfo = dataInputInfo,
                ComputationInfo = computationInfo,
                Date = date
            };
        }

        /// <summary>
        /// The read-only counterpart of the date-time method, with the same pass-through of the
        /// date-time, input info and computation info.
        /// </summary>
        public IReadOnlyDateTimeFormFieldHistoryMetaData CreateReadOnlyDateTimeFormFieldHistoryMetaData(DateTime? dateTime, IDataInputInfo dataInputInfo = null, IComputationInfo computationInfo = null)
        {
            return new ReadOnlyDateTimeFormFieldHistoryMetaData()
            {
                DataInputInfo = dataInputInfo,
                ComputationInfo = computationInfo,
                DateTime = dateTime
            };
        }
        
        /// <summary>
        /// Stores only the caller's input and computation info, like the editable decimal variant.
        /// </summary>
        public IReadOnlyDecimalFormFieldHistoryMetaData CreateReadOnlyDecimalFormFieldHistoryMetaData(IDataInputInfo dataInputInfo = null, IComputationInfo computationInfo = null)
        {
            return new ReadOnlyDecimalFormFieldHistoryMetaData()
            {
                DataInputInfo = dataInputInfo,
                ComputationInfo = computationInfo
            };
        }

        /// <summary>
        /// Unlike the editable image method, this one records only the format and fixes the input
        /// to ReadOnly. No size, source or geolocation is set.
        /// </summary>
        public IReadOnlyImageFormFieldHistoryMetaData CreateReadOnlyImageFormFieldHistoryMetaData(FileFormatType fileFormatType)
        {
            return new ReadOnlyImageFormFieldHistoryMetaData()
            {
                DataInputInfo = DataInputInfo.ReadOnly,
                ImageType = fileFormatType
            };
        }

        /// <summary>
        /// Mirrors the integer method and keeps the caller's input and computation info.
        /// </summary>
        public IReadOnlyIntegerFormFieldHistoryMetaData CreateReadOnlyIntegerFormFieldHistoryMetaData(IDataInputInfo dataInputInfo = null, IComputationInfo computationInfo = null)
        {
            return new ReadOnlyIntegerFormFieldHistoryMetaData()
            {
                DataInputInfo = dataInputInfo,
                ComputationInfo = computationInfo
            };
        }

        /// <summary>
        /// Neither argument is required, so both the input info and the computation info may end up
        /// null.
        /// </summary>
        public IReadOnlyTextFormFieldHistoryMetaData CreateReadOnlyTextFormFieldHistoryMetaData(IDataInputInfo dataInputInfo = null, IComputationInfo computationInfo = null)
        {
            return new ReadOnlyTextFormFieldHistoryMetaData()
            {
                DataInputInfo = dataInputInfo,
                ComputationInfo = computationInfo
            };
        }

        /// <summary>
        /// time is a DateTime?, so any date part travels along with the time of day, and null is
        /// stored as null.
        /// </summary>
        public IReadOnlyTimeFormFieldHistoryMetaData CreateReadOnlyTimeFormFieldHistoryMetaData(DateTime? time, IDataInputInfo dataInputInfo = null, IComputationInfo computationInfo = null)
        {
            return new ReadOnlyTimeFormFieldHistoryMetaData()
            {
                DataInputInfo = dataInputInfo,
                ComputationInfo = computationInfo,
                Time = time
            };
        }

        /// <summary>
        /// Like the image method but without source or geolocation: it stores format, width and
        /// height, and dataInputInfo defaults to null.
        /// </summary>
        public ISignatureFormFieldHistoryMetaData CreateSignatureeFormFieldHistoryMetaData(FileFormatType fileFormatType, uint width, uint height, IDataInputInfo dataInputInfo = null)
        {
            return new SignatureFormFieldHistoryMetaData()
            {
                DataInputInfo = dataInputInfo,
                Height = height,
                ImageType = fileFormatType,
                Width = width
            };
        }

        /// <summary>
        /// A null team yields a null TeamId. Here the input info comes from the caller rather than
        /// being fixed to ReadOnly.
        /// </summary>
        public ITeamListFormFieldHistoryMetaData CreateTeamListFormFieldHistoryMetaData(ITeam team, IDataInputInfo dataInputInfo = null)
        {
            return new TeamListFormFieldHistoryMetaData()
            {
                DataInputInfo = dataInputInfo,
                TeamId = team?.Id
            };
        }

        /// <summary>
        /// Stores the caller's input and computation info only; the text itself is not passed in.
        /// </summary>
        public ITextFormFieldHistoryMetaData CreateTextFormFieldHistoryMetaData(IDataInputInfo dataInputInfo = null, IComputationInfo computationInfo = null)
        {
            return new TextFormFieldHistoryMetaData()
            {
                DataInputInfo = dataInputInfo,
                ComputationInfo = computationInfo
            };
        }

        /// <summary>
        /// The editable time variant, storing a nullable time and the optional input and
        /// computation info the same way as the read-only one.
        /// </summary>
        public ITimeFormFieldHistoryMetaData CreateTimeFormFieldHistoryMetaData(DateTime? time, IDataInputInfo dataInputInfo = null, IComputationInfo computationInfo = null)
        {
            return new TimeFormFieldHistoryMetaData()
            {
                DataInputInfo = dataInputInfo,
                ComputationInfo = computationInfo,
                Time = time
            };
        }

        /// <summary>
        /// A null user gives a null UserId. Unlike the created-by variant, dataInputInfo is taken
        /// from the caller.
        /// </summary>
        public IUserListFormFieldHistoryMetaData CreateUserListFormFieldHistoryMetaData(IUser user, IDataInputInfo dataInputInfo = null)
        {
            return new UserListFormFieldHistoryMetaData()
            {
                DataInputInfo = dataInputInfo,
                UserId = user?.Id
            };
        }
    }
}

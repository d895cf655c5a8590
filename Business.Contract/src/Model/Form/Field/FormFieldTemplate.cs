/*
 * Form field template entity. ContentType and DataType classify the field. MetaData is typed as
 * the base IFormFieldTemplateMetaData, so a consumer tests for a derived interface, such as
 * ICheckboxFieldTemplateMetaData or IDecimalFieldTemplateMetaData, before reading type-specific
 * settings. The field sits on a page number with its field boxes and carries a Property string and
 * a VersionReference.
 */
using System;
using System.Collections.Generic;
using Business.Contract.Model.Common.Field.Template;

namespace Business.Contract.Model.Form.Field
{
    public interface IFormFieldTemplate : IEntity, IFieldTemplate
    {
        Boolean IsMandatory { get; }
        FormFieldTemplateContentType ContentType { get; }
        FormFieldTemplateDataType DataType { get; }
        IFormFieldTemplateMetaData MetaData { get; }
        Int32 Page { get; }
        IReadOnlyCollection<FormFieldTemplateFieldBox> FieldBoxes { get; }
        IReadOnlyCollection<String> Tags { get; }
        String Property { get; }
        String VersionReference { get; }
        DateTimeOffset CreatedDate { get; }
        DateTimeOffset ReceivedDate { get; }
    }

    /// <summary>
    /// No member has an explicit value, so each is the previous one plus one: Unknown is 0,
    /// Checkbox 1 and UserList 28. Inserting a member anywhere but the end shifts the numeric value
    /// of every later member.
    /// </summary>
    public enum FormFieldTemplateContentType
    {
        Unknown,

        Checkbox,

        CreatedByTeam,

        CreatedByUser,

        CreatedDate,

        Date,

        DateTime,

        Decimal,

        Drawing,

        ExternalReference,

        Image,

        Integer,

        Link,

        List,

        Location,

        PassFailNa,

        ProcessClientId,

        ReadOnlyDate,

        ReadOnlyDateTime,

        ReadOnlyDecimal,

        ReadOnlyImage,

        ReadOnlyInteger,

        ReadOnlyText,

        ReadOnlyTime,

        Signature,

        TeamList,

        Text,

        Time,

        UserList,
        /// <summary>
        /// From TextMultiLine (29) onward the members are not in alphabetical order, unlike
        /// Checkbox through UserList.
        /// </summary>
        TextMultiLine,
        DateYearMandatory,
        Url,
        Tel,
        ReferenceFormId,
        YesNo,
        CaptureProcessTitle,
        CurrentSelection,
        Screenshot,
        Measurement,
        Percentage,
        Email,
        Tags,
        RichText,
        HyperlinkButton,
        Barcode,
        QrCode,
        DocumentAdder,
        FileAdder,
        Document,
        File,
        KeyValueTable,
        KeyValueAdder,
        ProcessCancellationControl,
        Instruction,
        ConditionalMerge,
        MultipleChoice,
        Photo,
        DynamicPage,
        TeammateSignature,
        ListItem,
        Equipment,
        Counter,
        DateEditable,
        TimeSpan,
        TimeEditable,
        DateAndTimeEditable,
        AssignedToAndCc,
        MultiAttachment,
        AutocompleteMultipleSelect,
        AutocompleteMultipleSelectWithAddNew,
        AutocompleteWithAddNew,
        MultipleFiles,
        KeyValueTableExtended,
        ItemContainerReaderWithAddNew,
        ShortTextWithOption,
        ProgressIndicator,
        ImageWithHotspots,
        ImageWithMarkup,
        FormStatus,
        AutoCalculations,
        TimeEntry,
        Segment,
        InvoiceAutoCalculations
    }

    /// <summary>
    /// Coarse value kinds, separate from the much finer ContentType; Unknown is zero.
    /// </summary>
    public enum FormFieldTemplateDataType
    {
        Unknown,

        DateTime,

        Decimal,

        Image,

        Number,

        String
    }

    /// <summary>
    /// Mutable struct wrapping one string; copying it copies only the string reference.
    /// </summary>
    public struct FormFieldTemplateFieldBoxAttribute
    {
        public string Value;
    }
}

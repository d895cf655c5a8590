using Business.Contract.Model.Issue.Field.MetaData;
using Business.Contract.Model.Common.Field.Template;
using System;
using System.Collections.Generic;

namespace Business.Contract.Model.Issue.Field
{
	/// <summary>
	/// Describes one field of an issue. ContentType chooses the input and display, and DataType
	/// chooses how the value is stored.
	/// </summary>
	public interface IIssueFieldTemplate : IEntity, IFieldTemplate
    {
		/// <summary>
		/// Gets special content type, that describes how  the values should be displayed or inputted
		/// </summary>
		IssueFieldTemplateContentType ContentType { get; }

		/// <summary>
		/// Gets the type of data that is stored in the issue field
		/// </summary>
		IssueFieldTemplateDataType DataType { get; }

        /// <summary>
        /// Gets a value that indicates whether a value has to be entered by the user in an mandatory issue.
        /// </summary>
        bool IsMandatory { get; }

        /// <summary>
        /// Gets a value to create an link between the value of the issue field and some specific attribute of the issue e.g. title, description
        /// </summary>
        string Property { get; }

        /// <summary>
        /// If non-null, this field will only be rendered if the Project Version has been configured to show this FieldTemplate by adding its reference to the active version.
        /// </summary>
        string VersionReference { get; }

        /// <summary>
        /// Gets a value that defines the position of the Field Template within an Issue
        /// </summary>
        new int Sort { get; }

        /// <summary>
        /// Gets the metadata which describes any options if existing.
        /// </summary>
        IIssueFieldTemplateMetaData MetaData { get; }

        /// <summary>
        /// Contains a reference to the fieldbox and extra layout attributes
        /// </summary>
        IssueFieldTemplateFieldBox FieldBox { get; }

        /// <summary>
        /// Free tags on the template. Issue statuses name editable fields by tag, so changing a tag
        /// can change which fields are editable.
        /// </summary>
        IReadOnlyCollection<string> Tags { get; }

        /// <summary>
        /// Creation time on the source side, kept apart from ReceivedDate.
        /// </summary>
        DateTimeOffset CreatedDate { get; }

        /// <summary>
        /// Time the template reached this client; it can differ from CreatedDate.
        /// </summary>
        DateTimeOffset ReceivedDate { get; }
	}    
}

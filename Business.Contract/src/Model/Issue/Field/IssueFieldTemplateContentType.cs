using System;
using System.Collections.Generic;

namespace Business.Contract.Model.Issue.Field
{
    /// <summary>
    /// Divide the value of an issue into different content types based on their type.
    /// </summary>
    public enum IssueFieldTemplateContentType
    {
        /// <summary>
        /// Default value for this kind of enum. Should not be used.
        /// </summary>
        Unknown,

		/// <summary>
		/// The enum order is positional, so only append new content types if the values are stored
		/// as numbers.
		/// </summary>
		Checkbox,
		CreatedByTeam,
		CreatedByUser,
		CreatedDate,
		Date,
		DateTime,
		Decimal,
		Image,
		Integer,
		Link,
		List,
        PassFailNa,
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
		TextMultiLine,
		DateYearMandatory,
		Url,
		ReferenceFormId,
		CaptureProcessTitle,
		CurrentSelection,
		Video,
		DueDate,
		EntityGroup,
		Subject,
		Measure,
		ChoiceLookup,
		Location,
		Barcode,
		TextLookup,
		LocationLookup,
		ContactLookup,
		Category,
		CategoryLookup,
		Tag,
		TagLookup,
		UserLookup,
		Attachment,
		MultiSelect,
		WorkLocation,
		WorkLocationSelect,
		SiteLocationNumber,
		Email,
		Roof,
		Telephone,
		Status,
		PriorityStatus,
		Who,
		When,
		Where,
		WhatCause,
		OtbjectCode,
		ServiceSupportedArticle,
		Assignee,
		AssigneeTeam,
		ObjectId,
		DebugDecimal,
		DatePrefill,
		PromptDate,
		PromptTime,
		PromptDateTime
    }
}

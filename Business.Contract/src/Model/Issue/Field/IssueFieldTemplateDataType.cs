using System;

namespace Business.Contract.Model.Issue.Field
{
    /// <summary>
    /// Storage type of a field value; several content types share one data type.
    /// </summary>
    public enum IssueFieldTemplateDataType
    {
        /// <summary>
        /// Default value for this kind of enum. Should not be used.
        /// </summary>
        Unknown,

        /// <summary>
        /// Holds date, time and date-time contents alike.
        /// </summary>
        DateTime,
        Decimal,
        Image,
        Number,
        String
    }
}

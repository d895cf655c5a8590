/*
 * Maps the text values "issue" and "process" to SubcategoryType members.
 */
using System.Collections.Generic;
using Business.Contract.Model.Category;
using Common.Converter.EnumConverter;

namespace Business.Model.Converter.EnumConverter.Category
{
    public class SubcategoryTypeEnumConverter : KeyValuePairEnumConverter<SubcategoryType>
    {
        /// <summary>
        /// Unknown, passed to the base as the second argument, has no key of its own in the table.
        /// </summary>
        public SubcategoryTypeEnumConverter() : base(new Dictionary<string, SubcategoryType>
        {
            { "issue", SubcategoryType.Issue },
            { "process", SubcategoryType.Process }
        }, SubcategoryType.Unknown)
        { }

    }
}

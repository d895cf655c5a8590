/*
 * Maps linked document item type names to ItemType.
 */
using System.Collections.Generic;
using Business.Contract.Service.Document;
using Common.Converter.EnumConverter;

namespace Business.Model.Converter.EnumConverter.Document
{
    public class LinkedDocumentItemTypeEnumConverter : KeyValuePairEnumConverter<ItemType>
    {
        /// <summary>
        /// Unlike the other tables, these keys are capitalised ("Form", "Issue"), and the second
        /// base argument is Form, which is also a mapped value.
        /// </summary>
        public LinkedDocumentItemTypeEnumConverter() : base(new Dictionary<string, ItemType>
        {
            { "Form", ItemType.Form },
            { "Issue", ItemType.Issue }
        }, ItemType.Form)
        { }
    }
}

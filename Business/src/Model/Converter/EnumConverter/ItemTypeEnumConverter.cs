/*
 * Pairs "Issue", "Process" and "Form" with the ItemType values of the same names; unlike most
 * tables here, these keys start with a capital letter.
 */
using Business.Contract.Model;
using Common.Converter.EnumConverter;
using System.Collections.Generic;

namespace Business.Model.Converter.EnumConverter
{
    #region ItemType
    internal class ItemTypeEnumConverter : KeyValuePairEnumConverter<ItemType>
    {
        public ItemTypeEnumConverter() : base(new Dictionary<string, ItemType>()
        {
            { "Issue", ItemType.Issue },
            { "Process", ItemType.Process },
            { "Form", ItemType.Form }
        })
        {
        }
    }
    #endregion
}

/*
 * Pairs the capitalised strings "Allow" and "Deny" with the two PermissionEffect values for the
 * key-value enum converter base.
 */
using Business.Contract.Model.Permission;
using Common.Converter.EnumConverter;
using System.Collections.Generic;

namespace Business.Model.Converter.EnumConverter.Permission
{
    #region PermissionEffect
    internal class PermissionEffectConverter : KeyValuePairEnumConverter<PermissionEffect>
    {
        public PermissionEffectConverter() : base(new Dictionary<string, PermissionEffect>()
        {
            {  "Allow",  PermissionEffect.Allow  },
            {  "Deny",  PermissionEffect.Deny  }
        })
        {
        }
    }
    #endregion
}

/*
 * Pairs "formCreate" with CreateForm, "processChangeController" with ChangeController and
 * "processShare" with Share. The enum names drop the "process" prefix that two of the strings
 * carry.
 */
using Business.Contract.Model.Permission.Process;
using Common.Converter.EnumConverter;
using System.Collections.Generic;

namespace Business.Model.Converter.EnumConverter.Permission.Action
{
    #region ProcessPermissionAction
    internal class ProcessPermissionActionConverter : KeyValuePairEnumConverter<ProcessPermissionAction>
    {
        public ProcessPermissionActionConverter() : base(new Dictionary<string, ProcessPermissionAction>()
        {
            {  "formCreate",  ProcessPermissionAction.CreateForm  },
            {  "processChangeController",  ProcessPermissionAction.ChangeController  },
            {  "processShare",  ProcessPermissionAction.Share  }
        })
        {
        }
    }
    #endregion
}

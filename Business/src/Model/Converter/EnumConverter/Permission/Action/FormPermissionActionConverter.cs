/*
 * Maps the nine camel-case form permission action keys to FormPermissionAction members by passing
 * a fixed dictionary to a generic key-value enum converter's constructor.
 */
using Business.Contract.Model.Permission.Form;
using Common.Converter.EnumConverter;
using System.Collections.Generic;

namespace Business.Model.Converter.EnumConverter.Permission.Action
{
    #region FormPermissionAction
    /// <summary>
    /// Not every member is the key minus its prefix: "formChangeStatus" gives ChangeFormStatus and
    /// "formReject" gives RejectForm, so names cannot be derived by rule and each pair must be
    /// listed.
    /// </summary>
    internal class FormPermissionActionConverter : KeyValuePairEnumConverter<FormPermissionAction>
    {
        /// <summary>
        /// The "form" prefix in each key is dropped in the enum member, so "formEdit" becomes Edit.
        /// </summary>
        public FormPermissionActionConverter() : base(new Dictionary<string, FormPermissionAction>()
        {
            {  "formEdit",  FormPermissionAction.Edit  },
            {  "formReopen",  FormPermissionAction.Reopen  },
            {  "formAssign",  FormPermissionAction.Assign  },
            {  "formChangeStatus",  FormPermissionAction.ChangeFormStatus  },
            {  "formClose",  FormPermissionAction.Close  },
            {  "formShare",  FormPermissionAction.Share  },
            {  "formSubscribe",  FormPermissionAction.Subscribe  },
            {  "formReject",  FormPermissionAction.RejectForm  },
            {  "formManageSubscribers",  FormPermissionAction.ManageSubscribers  }
        })
        {
        }
    }
    #endregion
}

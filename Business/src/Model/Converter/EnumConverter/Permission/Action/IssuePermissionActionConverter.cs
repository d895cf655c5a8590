/*
 * Maps the nine camel-case issue permission action keys to IssuePermissionAction members through a
 * fixed dictionary handed to a generic key-value enum converter's constructor.
 */
using Business.Contract.Model.Issue;
using Business.Contract.Model.Permission.Issue;
using Common.Converter.EnumConverter;
using System.Collections.Generic;

namespace Business.Model.Converter.EnumConverter.Permission.Action
{
    #region IssuePermissionAction
    /// <summary>
    /// Here every member is exactly the key's remainder after "issue", for example
    /// "issueSubscribeForOthers" gives SubscribeForOthers, so a new action needs one more entry
    /// whose key is not already present.
    /// </summary>
    internal class IssuePermissionActionConverter : KeyValuePairEnumConverter<IssuePermissionAction>
    {
        /// <summary>
        /// The "issue" prefix is dropped in each member; "issueChangeController" becomes
        /// ChangeController.
        /// </summary>
        public IssuePermissionActionConverter() : base(new Dictionary<string, IssuePermissionAction>()
        {
            {  "issueChangeStatus",  IssuePermissionAction.ChangeStatus  },
            {  "issueChangeController",  IssuePermissionAction.ChangeController  },
            {  "issueClose",  IssuePermissionAction.Close  },
            {  "issueEdit",  IssuePermissionAction.Edit  },
            {  "issueReopen",  IssuePermissionAction.Reopen  },
            {  "issueShare",  IssuePermissionAction.Share  },
            {  "issueAssign",  IssuePermissionAction.Assign  },
            {  "issueSubscribe",  IssuePermissionAction.Subscribe  },
            {  "issueSubscribeForOthers",  IssuePermissionAction.SubscribeForOthers  }
        })
        {
        }
    }
    #endregion
}

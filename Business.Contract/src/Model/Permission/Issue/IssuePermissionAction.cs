using Business.Contract.Model.Issue;
using Business.Contract.Model.Permission.Issue;

namespace Business.Contract.Model.Permission.Issue
{
    /// <summary>
    /// Actions on an issue that permission rules can govern.
    /// </summary>
    public enum IssuePermissionAction
    {
        /// <summary>
        /// Default value for this kind of enum. Should not be used.
        /// </summary>
        Unknown,

        /// <summary>
        /// Used as TActionType in IPermissionRule. Keep the values stable if rules are stored by
        /// number.
        /// </summary>
        Edit,
        ChangeStatus,
        Close,
        Reopen,
        /// <summary>
        /// Handing control to another team.
        /// </summary>
        ChangeController,
        Share,
        /// <summary>
        /// Assigning the issue to someone.
        /// </summary>
        Assign,

        Subscribe,

        SkipMandatoryField,

        SubscribeForOthers
    }
}

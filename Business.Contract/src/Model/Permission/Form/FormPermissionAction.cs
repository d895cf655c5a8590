namespace Business.Contract.Model.Permission.Form
{
    /// <summary>
    /// Actions on a form that permission rules can govern.
    /// </summary>
    public enum FormPermissionAction
    {
        /// <summary>
        /// Default value for this kind of enum. Should not be used.
        /// </summary>
        Unknown,

        /// <summary>
        /// Used as TActionType in IPermissionRule, which requires a struct type such as this enum.
        /// </summary>
        Edit,
        Reopen,
        Assign,
        ChangeFormStatus,
        Close,
        Share,
        Subscribe,
        RejectForm,
        ManageSubscribers
    }
}

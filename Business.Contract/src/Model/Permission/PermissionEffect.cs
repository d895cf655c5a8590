using Business.Contract.Model.Issue;
using Business.Contract.Service.Permission.PermissionContext;

namespace Business.Contract.Model.Permission
{
    /// <summary>
    /// Effect of a permission rule. The default Unknown must never count as a grant.
    /// </summary>
    public enum PermissionEffect
    {
        /// <summary>
        /// Default value for this kind of enum. Should not be used.
        /// </summary>
        Unknown,

        /// <summary>
        /// The rule grants the action.
        /// </summary>
        Allow,
        /// <summary>
        /// The rule forbids the action.
        /// </summary>
        Deny
    }
}

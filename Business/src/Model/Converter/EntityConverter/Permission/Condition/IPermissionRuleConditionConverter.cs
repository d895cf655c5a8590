/*
 * Builds permission rule conditions in two ways: one bound to a team and typed for team permission
 * contexts, and one converted from a REST data condition for a named resource type.
 */
using Data.RestApi.Contract.Service.Permission;
using Business.Service.Permission;

namespace Business.Model.Converter.EntityConverter.Permission.Condition
{
    using Business.Contract.Model.Permission;
    using Business.Contract.Service.Permission.PermissionContext;

    internal interface IPermissionRuleConditionConverter
    {
        IPermissionRuleCondition<ITeamPermissionContext> CreateTeamBasedPermissionRuleCondition(ITeam team);

        IPermissionRuleCondition ConvertDataPermissionRuleCondition(
            string    resourceType,
            ICondition dataCondition
        );
    }
}

/*
 * Converts REST permission rules, grouped by team, into business permission rules. Two types share
 * the IPermissionRule name, so the aliases map the plain name to the business model and
 * DataPermissionRule to the REST one. The generic interface converts a single rule for one team,
 * and its T is limited to business rule types.
 */
using System.Collections.Generic;
using Business.Contract.Model.Permission;
using Data.RestApi.Contract.Service.Permission;
using Business.Delegate;
using Business.Service.Permission;
using IPermissionRule = Business.Contract.Model.Permission.IPermissionRule;
using DataPermissionRule = Data.RestApi.Contract.Service.Permission.IPermissionRule;

namespace Business.Model.Converter.EntityConverter.Permission
{
    internal interface IPermissionRuleConverter
    {
        IEnumerable<IPermissionRule> ConvertDataPermissionRules(
            IDictionary<ITeam, IEnumerable<DataPermissionRule>> dataPermissionRules
        );
    }

    internal interface IPermissionRuleConverter<T>
        where T : IPermissionRule
    {
        IPermissionRule ConvertDataPermissionRule(ITeam team, DataPermissionRule dataRule);
    }
}

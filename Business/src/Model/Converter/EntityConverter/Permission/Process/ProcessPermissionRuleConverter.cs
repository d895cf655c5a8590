/*
 * Process variant of the permission rule converter: it binds the shared base to IProcess and
 * ProcessPermissionAction and builds ProcessPermissionRule instances. IsTeamSpecificAction is not
 * overridden, so every process rule gets the team-based condition as its first condition.
 */
using System.Collections.Generic;
using Business.Contract.Model.Permission;
using Business.Contract.Model.Permission.Process;
using Business.Contract.Model.Process;
using Business.Model.Converter.EntityConverter.Permission.Condition;
using Business.Model.Converter.EntityConverter.Permission.Option;
using Business.Model.Entity.Permission.Process;
using Common.Contract.Converter;

namespace Business.Model.Converter.EntityConverter.Permission.Process
{
    internal class ProcessPermissionRuleConverter : AbstractPermissionRuleConverter<IProcessPermissionRule, IProcess, ProcessPermissionAction>
    {

        public ProcessPermissionRuleConverter(IEnumConverter<PermissionEffect> permissionEffectConverter, IEnumConverter<ProcessPermissionAction> permissionActionConverter, IPermissionRuleConditionConverter permissionRuleConditionConverter, IPermissionRuleOptionConverter permissionRuleOptionConverter) : base(permissionEffectConverter, permissionActionConverter, permissionRuleConditionConverter, permissionRuleOptionConverter) { }

        /// <summary>
        /// The id goes to the constructor; the action, effect, conditions and options are set as
        /// properties, exactly as the base conversion passed them.
        /// </summary>
        protected override IProcessPermissionRule From(string id, PermissionEffect effect, ProcessPermissionAction action, IEnumerable<IPermissionRuleCondition> conditions, IEnumerable<IPermissionRuleOption> options) => new ProcessPermissionRule(id) { Action = action, Effect = effect, Conditions = conditions, Options = options };

    }
}

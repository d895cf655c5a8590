/*
 * Turns one REST-layer permission rule into a typed business rule for a given team.
 * ConvertDataPermissionRule parses the effect and action strings through injected enum converters,
 * maps each condition and option together with the rule's resource name, and may put a team-based
 * condition in front. It then hands the parts to the subclass's From factory. Subclasses must
 * supply From and may override IsTeamSpecificAction, which by default adds the team condition to
 * every rule.
 */
using System.Collections.Generic;
using System.Linq;
using Business.Contract.Model;
using Business.Contract.Model.Permission;
using Business.Model.Converter.EntityConverter.Permission.Condition;
using Business.Model.Converter.EntityConverter.Permission.Option;
using Common.Contract.Converter;
using Common.Extension;
using Data.RestApi.Contract.Service.Permission;
using IPermissionRule = Business.Contract.Model.Permission.IPermissionRule;

namespace Business.Model.Converter.EntityConverter.Permission
{
    internal abstract class AbstractPermissionRuleConverter<TRule, TEntity, TActionType> : IPermissionRuleConverter<TRule>
        where TRule : IPermissionRule<TEntity, TActionType>
        where TEntity : IEntity
        where TActionType : struct
    {

        private readonly IEnumConverter<PermissionEffect> _permissionEffectConverter;
        private readonly IEnumConverter<TActionType> _permissionActionConverter;
        private readonly IPermissionRuleConditionConverter _permissionRuleConditionConverter;
        private readonly IPermissionRuleOptionConverter _permissionRuleOptionConverter;

        /// <summary>
        /// Each of the four converters is checked with AssertNotNull before it is stored, so the
        /// conversion methods can use the fields without null checks.
        /// </summary>
        protected AbstractPermissionRuleConverter(IEnumConverter<PermissionEffect> permissionEffectConverter, IEnumConverter<TActionType> permissionActionConverter, IPermissionRuleConditionConverter permissionRuleConditionConverter, IPermissionRuleOptionConverter permissionRuleOptionConverter)
        {
            permissionEffectConverter.AssertNotNull(nameof(permissionEffectConverter));
            permissionActionConverter.AssertNotNull(nameof(permissionActionConverter));
            permissionRuleConditionConverter.AssertNotNull(nameof(permissionRuleConditionConverter));
            permissionRuleOptionConverter.AssertNotNull(nameof(permissionRuleOptionConverter));

            _permissionEffectConverter = permissionEffectConverter;
            _permissionActionConverter = permissionActionConverter;
            _permissionRuleConditionConverter = permissionRuleConditionConverter;
            _permissionRuleOptionConverter = permissionRuleOptionConverter;
        }

        public IPermissionRule ConvertDataPermissionRule(Data.RestApi.Contract.Service.Permission.ITeam team, Data.RestApi.Contract.Service.Permission.IPermissionRule dataRule)
        {
            team.AssertNotNull(nameof(team));
            dataRule.AssertNotNull(nameof(dataRule));

            var effect = _permissionEffectConverter.FromString(dataRule.Effect);
            var action = _permissionActionConverter.FromString(dataRule.Action);

            // Conditions keep the order of dataRule.Conditions. ToList materialises them so that
            // the team condition can be inserted afterwards.
            var conditions = dataRule.Conditions.Select(cond => _permissionRuleConditionConverter.ConvertDataPermissionRuleCondition(dataRule.Resource, cond)).ToList();
            // The team condition goes to index 0, so it always comes first: a data rule with two
            // conditions yields three, the team one first.
            if (IsTeamSpecificAction(action)) conditions.Insert(0, _permissionRuleConditionConverter.CreateTeamBasedPermissionRuleCondition(team));

            var options = dataRule.Options.Select(option => _permissionRuleOptionConverter.ConvertDataPermissionRuleOption(dataRule.Resource, option)).ToList();

            return From(dataRule.Id, effect, action, conditions, options);
        }

        /// <summary>
        /// Builds the concrete rule from parts that are already converted; the effect and action
        /// have been parsed and the conditions include any team condition.
        /// </summary>
        protected abstract TRule From(string id, PermissionEffect effect, TActionType action, IEnumerable<IPermissionRuleCondition> conditions, IEnumerable<IPermissionRuleOption> options);

        /// <summary>
        /// The default is true for every action, so only a subclass that overrides this can leave
        /// out the team condition.
        /// </summary>
        protected virtual bool IsTeamSpecificAction(TActionType actionType) => true;

    }
}

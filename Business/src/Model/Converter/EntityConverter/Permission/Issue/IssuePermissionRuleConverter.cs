/*
 * Specializes the generic permission-rule converter for issue rules. The constructor passes the
 * effect, action, condition and option converters to the base class unchanged, and From builds the
 * concrete issue rule from values that are already typed.
 */
using Business.Contract.Model.Issue;
using Business.Contract.Model.Permission;
using Business.Contract.Model.Permission.Issue;
using Business.Model.Entity.Permission.Issue;
using Business.Model.Converter.EntityConverter.Permission.Condition;
using Business.Model.Converter.EntityConverter.Permission.Option;
using Common.Contract.Converter;
using System.Collections.Generic;
using IPermissionRuleCondition = Business.Contract.Model.Permission.IPermissionRuleCondition;

namespace Business.Model.Converter.EntityConverter.Permission.Issue
{
	internal class IssuePermissionRuleConverter : AbstractPermissionRuleConverter<IIssuePermissionRule, IIssue, IssuePermissionAction>
	{
		public IssuePermissionRuleConverter(
			IEnumConverter<PermissionEffect> permissionEffectConverter,
			IEnumConverter<IssuePermissionAction> permissionActionConverter,
			IPermissionRuleConditionConverter permissionRuleConditionConverter,
			IPermissionRuleOptionConverter permissionRuleOptionConverter)
			: base(
				permissionEffectConverter,
				permissionActionConverter,
				permissionRuleConditionConverter,
				permissionRuleOptionConverter)
		{
		}

		/// <summary>
		/// Creates an IssuePermissionRule with the given id and assigns the action, effect,
		/// conditions and options to it as received. Any validation of those values has to happen
		/// before this call.
		/// </summary>
		protected override IIssuePermissionRule From(string id, PermissionEffect effect, IssuePermissionAction action, IEnumerable<IPermissionRuleCondition> conditions, IEnumerable<IPermissionRuleOption> options)
		{
			return new IssuePermissionRule(id)
			{
				Action = action,
				Effect = effect,
				Conditions = conditions,
				Options = options
			};
		}
	}
}

/*
 * Specializes the generic permission-rule converter for form rules. The constructor passes the
 * effect, action, condition and option converters to the base class unchanged, and From builds the
 * concrete form rule from values that are already typed.
 */
using Business.Contract.Model.Form;
using Business.Contract.Model.Permission;
using Business.Contract.Model.Permission.Form;
using Business.Model.Entity.Permission.Form;
using Business.Model.Converter.EntityConverter.Permission.Condition;
using Business.Model.Converter.EntityConverter.Permission.Option;
using Common.Contract.Converter;
using System.Collections.Generic;
using IPermissionRuleCondition = Business.Contract.Model.Permission.IPermissionRuleCondition;

namespace Business.Model.Converter.EntityConverter.Permission.Form
{
	internal class FormPermissionRuleConverter : AbstractPermissionRuleConverter<IFormPermissionRule, IForm, FormPermissionAction>
	{
		public FormPermissionRuleConverter(
			IEnumConverter<PermissionEffect> permissionEffectConverter,
			IEnumConverter<FormPermissionAction> permissionActionConverter,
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
		/// Creates a FormPermissionRule with the given id and assigns the action, effect,
		/// conditions and options to it exactly as they were passed in. No filtering or defaults
		/// are applied here.
		/// </summary>
		protected override IFormPermissionRule From(string id, PermissionEffect effect, FormPermissionAction action, IEnumerable<IPermissionRuleCondition> conditions, IEnumerable<IPermissionRuleOption> options)
		{
			return new FormPermissionRule(id)
			{
				Action = action,
				Effect = effect,
				Conditions = conditions,
				Options = options
			};
		}
	}
}

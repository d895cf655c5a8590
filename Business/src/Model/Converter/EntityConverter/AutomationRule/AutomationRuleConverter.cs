/*
 * Builds a business automation rule from its REST form by handing each part to an injected
 * converter. Trigger and action strings go through enum converters, each condition and each option
 * go through element converters, and tags are copied into a new list. The constructor asserts all
 * four converters non-null, and they are the only state the class holds.
 */
using Business.Contract.Model.AutomationRule;
using Business.Model.Entity.AutomationRule;
using Common.Contract.Converter;
using Common.Extension;
using System.Linq;
using RestApiAutomationRule = Data.RestApi.Contract.Service.AutomationRule;
using Business.Contract.Model.AutomationRule.Condition;
using Business.Contract.Model.AutomationRule.Option;

namespace Business.Model.Converter.EntityConverter.AutomationRule
{
	internal class AutomationRuleConverter : IConverter<RestApiAutomationRule.IAutomationRule, IAutomationRule>
	{
		private readonly IEnumConverter<AutomationRuleTrigger> _automationRuleTriggerConverter;
		private readonly IEnumConverter<Contract.Model.AutomationRule.AutomationRuleAction> _automationRuleActionConverter;
		private readonly IConverter<RestApiAutomationRule.IAutomationRuleCondition, IAutomationRuleCondition> _automationRuleConditionConverter;
		/// <summary>
		/// Converts each option; it is typed by interface, so its failure behaviour depends on the
		/// instance injected.
		/// </summary>
		private readonly IConverter<RestApiAutomationRule.IAutomationRuleOption, IAutomationRuleOption> _automationRuleActionOptionConverter;

		public AutomationRuleConverter(IEnumConverter<AutomationRuleTrigger> automationRuleTriggerConverter,
			IEnumConverter<Contract.Model.AutomationRule.AutomationRuleAction> automationRuleActionConverter,
			IConverter<RestApiAutomationRule.IAutomationRuleCondition, IAutomationRuleCondition> automationRuleConditionConverter,
			IConverter<RestApiAutomationRule.IAutomationRuleOption, IAutomationRuleOption> automationRuleActionOptionConverter)
		{
			automationRuleTriggerConverter.AssertNotNull(nameof(automationRuleTriggerConverter));
			automationRuleActionConverter.AssertNotNull(nameof(automationRuleActionConverter));
			automationRuleConditionConverter.AssertNotNull(nameof(automationRuleConditionConverter));
			automationRuleActionOptionConverter.AssertNotNull(nameof(automationRuleActionOptionConverter));

			_automationRuleTriggerConverter = automationRuleTriggerConverter;
			_automationRuleActionConverter = automationRuleActionConverter;
			_automationRuleConditionConverter = automationRuleConditionConverter;
			_automationRuleActionOptionConverter = automationRuleActionOptionConverter;
		}

		/// <summary>
		/// The Id goes to the constructor and the other properties are set after it. Conditions and
		/// options are converted one by one in source order and materialised with ToList, so the
		/// element converters run now and not when the lists are read. A null Conditions, Options
		/// or Tags collection makes the LINQ call throw ArgumentNullException.
		/// </summary>
		public IAutomationRule Convert(RestApiAutomationRule.IAutomationRule dataAutomationRule)
		 {
			return new Entity.AutomationRule.AutomationRule(dataAutomationRule.Id)
			{
			 Trigger = _automationRuleTriggerConverter.FromString(dataAutomationRule.Trigger),
			 Action = _automationRuleActionConverter.FromString(dataAutomationRule.Action),
			 Conditions = dataAutomationRule.Conditions.Select(_automationRuleConditionConverter.Convert).ToList(),
			 Options = dataAutomationRule.Options.Select(_automationRuleActionOptionConverter.Convert).ToList(),
			 Tags = dataAutomationRule.Tags.ToList()
			};
		}
	}
}

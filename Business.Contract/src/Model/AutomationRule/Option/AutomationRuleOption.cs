/*
 * Declares the option shapes for automation rules, each extending IAutomationRuleOption. They are
 * a raw fallback, value lists for issue and form fields, user and team id lists, and field
 * references by version reference id.
 */
using System;
using System.Collections.Generic;

namespace Business.Contract.Model.AutomationRule.Option
{
    public interface IUnknownTypeAutomationRuleOption : IAutomationRuleOption
    {
        String Type { get; }
        IEnumerable<String> Value { get; }
    }

    public interface IIssueFieldValueTypeAutomationRuleOption : IAutomationRuleOption
    {
        IEnumerable<IssueFieldValue> Values { get; }
    }

    public interface IFormFieldValueTypeAutomationRuleOption : IAutomationRuleOption
    {
        IEnumerable<FormFieldValue> Values { get; }
    }

    public interface IUserTypeAutomationRuleOption : IAutomationRuleOption
    {
        IEnumerable<String> UserIds { get; }
    }

    public interface ITeamTypeAutomationRuleOption : IAutomationRuleOption
    {
        IEnumerable<String> TeamIds { get; }
    }

    /// <summary>
    /// IIssueFieldTypeAutomationRuleOption and IFormFieldTypeAutomationRuleOption have identical
    /// members, so only the interface type tells a consumer which kind of field the ids refer to.
    /// </summary>
    public interface IIssueFieldTypeAutomationRuleOption : IAutomationRuleOption
    {
        IEnumerable<String> VersionReferenceIds { get; }
    }

    public interface IFormFieldTypeAutomationRuleOption : IAutomationRuleOption
    {
        IEnumerable<String> VersionReferenceIds { get; }
    }
}

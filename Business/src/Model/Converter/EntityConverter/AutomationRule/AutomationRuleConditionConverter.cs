/*
 * Turns a REST API automation rule condition into the matching business condition by switching on
 * its Type string. The profile, template and status types wrap the raw Value directly. For
 * formData and issueData, each Value element is treated as a JSON string and deserialized through
 * the private Json* classes, and each nested operator string is mapped through the injected enum
 * converters. An exception raised inside the switch is logged and turned into an unknown-type
 * condition that keeps the original Type and Value; this covers an unknown type and an operator
 * equal to the enum's default.
 */
using Business.Contract.Model.AutomationRule.Condition;
using Business.Model.Entity.AutomationRule.Condition;
using Common.Contract.Converter;
using Common.Contract.Logger;
using Common.Extension;
using Common.Query;
using IAutomationRuleCondition = Data.RestApi.Contract.Service.AutomationRule.IAutomationRuleCondition;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Business.Model.Converter.EntityConverter.AutomationRule
{
  internal class AutomationRuleConditionConverter : IConverter<IAutomationRuleCondition, Contract.Model.AutomationRule.Condition.IAutomationRuleCondition>
  {
    private readonly ILogger _logger;
    private readonly IEnumConverter<FormDataExpressionOperator> _formOperatorEnumConverter;
    private readonly IEnumConverter<IssueDataExpressionOperator> _issueOperatorEnumConverter;

    public AutomationRuleConditionConverter(
      ILogger logger,
      IEnumConverter<FormDataExpressionOperator> formOperatorEnumConverter,
      IEnumConverter<IssueDataExpressionOperator> issueOperatorEnumConverter)
    {
      logger.AssertNotNull(nameof(logger));
      formOperatorEnumConverter.AssertNotNull(nameof(formOperatorEnumConverter));
      issueOperatorEnumConverter.AssertNotNull(nameof(issueOperatorEnumConverter));

      _logger = logger;
      _formOperatorEnumConverter = formOperatorEnumConverter;
      _issueOperatorEnumConverter = issueOperatorEnumConverter;
    }

    /// <summary>
    /// Failures inside the switch are caught below, so callers get an unknown-type condition
    /// instead of an exception and must check for that result.
    /// </summary>
    public Contract.Model.AutomationRule.Condition.IAutomationRuleCondition Convert(IAutomationRuleCondition condition)
    {
      try
      {
        // Type matching is exact and case-sensitive; for example "FormStatus" does not match
        // "formStatus" and ends in the default branch.
        switch (condition.Type)
        {
          case "formProfile":
            return new FormProfileTypeAutomationRuleCondition(condition.Value);
          case "formTemplate":
            return new FormTemplateTypeAutomationRuleCondition(condition.Value);
          case "formStatus":
            return new FormStatusTypeAutomationRuleCondition(condition.Value);
          case "formData":
            {
              // Each Value element is one JSON document holding a form template code and its field
              // conditions. Select is lazy, so deserializing only happens when the ToList calls
              // below run, which keeps JSON errors inside the try.
              var jsonExpressionsOfForm = condition.Value.Select(JsonConvert.DeserializeObject<JsonExpressionsOfForm>);

              var formDataTypeAutomationRuleCondition = new Model.Entity.AutomationRule.Condition.FormDataTypeAutomationRuleCondition
              {
                Expressions = jsonExpressionsOfForm
                  .Select(x => new ExpressionsOfForm(
                    x.FormTemplateCode,
                    x.Conditions
                      .Select(c =>
                      {
                        var @operator = _formOperatorEnumConverter.FromString(c.Operator);

                        // An operator equal to the enum's default value counts as unknown, and the
                        // exception discards the whole formData condition, not just this
                        // expression.
                        if (@operator == default)
                        {
                          throw new UnknownAutomationRuleFormDataExpressionOperatorException();
                        }

                        return new FormFieldExpression(c.VersionReference, @operator, c.Value, c.MetaData);
                      })
                    .ToList()))
                  .ToList()
              };

              return formDataTypeAutomationRuleCondition;
            }
          case "issueProfile":
            return new IssueProfileTypeAutomationRuleCondition(condition.Value);
          case "issueTemplate":
            return new IssueTemplateTypeAutomationRuleCondition(condition.Value);
          case "issueStatus":
            return new IssueStatusTypeAutomationRuleCondition(condition.Value);
          case "issueData":
            {
              // Same shape as formData, but keyed by issue template code and mapped with the issue
              // operator converter; ToList again forces evaluation inside the try.
              var jsonExpressionsOfIssues = condition.Value.Select(JsonConvert.DeserializeObject<JsonExpressionsOfIssue>);

              var issueDataTypeAutomationRuleCondition = new Model.Entity.AutomationRule.Condition.IssueDataTypeAutomationRuleCondition
              {
                Expressions = jsonExpressionsOfIssues
                  .Select(x => new ExpressionsOfIssue(
                    x.IssueTemplateCode,
                    x.Conditions
                      .Select(c =>
                      {
                        var @operator = _issueOperatorEnumConverter.FromString(c.Operator);

                        // As with forms, a default operator rejects the entire issueData
                        // condition.
                        if (@operator == default)
                        {
                          throw new UnknownAutomationRuleIssueDataExpressionOperatorException();
                        }

                        return new IssueFieldExpression(c.VersionReference, @operator, c.Value, c.MetaData);
                      })
                      .ToList()))
                  .ToList()
              };

              return issueDataTypeAutomationRuleCondition;
            }
          default:
            // Thrown only to reach the catch block, which logs it and returns an unknown-type
            // condition.
            throw new UnknownAutomationRuleConditionTypeException();
        }
      }
      catch (Exception e)
      {
        _logger.Error("Failed to convert automation rule condition.");
        _logger.Error(e.ToString());

        // The fallback keeps the unconverted Type and Value, so the original data is not lost.
        return new Model.Entity.AutomationRule.Condition.UnknownTypeAutomationRuleCondition
        {
          Type = condition.Type,
          Value = condition.Value,
        };
      }
    }

    /// <summary>
    /// Shape of one formData Value element; each property maps to a camelCase JSON key.
    /// </summary>
    private class JsonExpressionsOfForm
    {
      [JsonProperty("formTemplateCode")]
      public string FormTemplateCode { get; set; }

      [JsonProperty("conditions")]
      public IEnumerable<JsonFormFieldExpression> Conditions { get; set; }
    }

    private class JsonFormFieldExpression
    {
      [JsonProperty("versionReference")]
      public string VersionReference { get; set; }

      [JsonProperty("operator")]
      public string Operator { get; set; }

      [JsonProperty("value")]
      public string Value { get; set; }

      [JsonProperty("meta")]
      public JObject JsonMetaData { get; set; }

      /// <summary>
      /// Writes the meta object back to compact JSON text for FormFieldExpression. If "meta" is
      /// absent the property is null and reading this throws, which the catch in Convert turns into
      /// an unknown condition.
      /// </summary>
      [JsonIgnore]
      public string MetaData => JsonMetaData.ToString(Formatting.None);
    }

    private class JsonExpressionsOfIssue
    {
      [JsonProperty("issueTemplateCode")]
      public string IssueTemplateCode { get; set; }

      [JsonProperty("conditions")]
      public IEnumerable<JsonIssueFieldExpression> Conditions { get; set; }
    }

    private class JsonIssueFieldExpression
    {
      [JsonProperty("versionReference")]
      public string VersionReference { get; set; }

      [JsonProperty("operator")]
      public string Operator { get; set; }

      [JsonProperty("value")]
      public string Value { get; set; }

      [JsonProperty("meta")]
      public JObject JsonMetaData { get; set; }

      [JsonIgnore]
      public string MetaData => JsonMetaData.ToString(Formatting.None);
    }

    /// <summary>
    /// These private exception types only mark which failure occurred; the general catch in Convert
    /// handles all of them.
    /// </summary>
    private class UnknownAutomationRuleConditionTypeException : Exception
    {
    }

    private class UnknownAutomationRuleFormDataExpressionOperatorException : Exception
    {
    }

    private class UnknownAutomationRuleIssueDataExpressionOperatorException : Exception
    {
    }

  }
}

/*
 * Converts a REST automation-rule option, made of a type string and a list of string values, into
 * the matching business option object. User, team and field-reference types take the value list as
 * their id list. Field-value types parse each value string as a JSON object. Any exception inside
 * the switch is logged and turned into an unknown-type option that carries the raw type and
 * values, so an unrecognised type or malformed value yields a placeholder instead of an exception.
 */
using Business.Contract.Model.AutomationRule.Option;
using Business.Model.Entity.AutomationRule.Option;
using Common.Contract.Converter;
using Common.Contract.Logger;
using Common.Extension;
using RestApiAutomationRule = Data.RestApi.Contract.Service.AutomationRule;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Linq;

namespace Business.Model.Converter.EntityConverter.AutomationRule
{
	internal class AutomationRuleActionOptionConverter : IConverter<RestApiAutomationRule.IAutomationRuleOption, IAutomationRuleOption>
	{
		private readonly ILogger _logger;

		public AutomationRuleActionOptionConverter(ILogger logger)
		{
			logger.AssertNotNull(nameof(logger));

			_logger = logger;
		}

		public IAutomationRuleOption Convert(RestApiAutomationRule.IAutomationRuleOption condition)
		{
			try
			{
				// A string switch compares exactly and case-sensitively, so "User" or "user "
				// falls to the default branch.
				switch (condition.Type)
				{
					case "user":
						return new UserTypeAutomationRuleOption
						{
							UserIds = condition.Value
						};
					case "team":
						return new TeamTypeAutomationRuleOption
						{
							TeamIds = condition.Value
						};
					case "formField":
						return new FormFieldTypeAutomationRuleOption
						{
							VersionReferenceIds = condition.Value
						};
					case "formFieldValue":
						// Each value string is one JSON object. For example,
						// {"versionReference":"r1","value":"v","meta":{"k":1}} becomes a
						// FormFieldValue of "r1", "v" and {"k":1}. ToList runs the lazy Select
						// inside the try, so a parse error reaches the catch below.
						return new FormFieldValueTypeAutomationRuleOption
						{
							Values = condition.Value.Select(x =>
							{
								var jsonFormFieldValue = JsonConvert.DeserializeObject<JsonFormFieldValue>(x);
								return new Contract.Model.AutomationRule.Option.FormFieldValue
								(
									jsonFormFieldValue.VersionReference,
									jsonFormFieldValue.Value,
									jsonFormFieldValue.MetaData
								);
							}).ToList()
						};
					case "issueField":
						return new IssueFieldTypeAutomationRuleOption
						{
							VersionReferenceIds = condition.Value
						};
					case "issueFieldValue":
						// Parsed the same way as form-field values, but each string is built into
						// an IssueFieldValue.
						return new IssueFieldValueTypeAutomationRuleOption
						{
							Values = condition.Value.Select(x =>
							{
								var jsonFormFieldValue = JsonConvert.DeserializeObject<JsonIssueFieldValue>(x);
								return new Contract.Model.AutomationRule.Option.IssueFieldValue
								(
									jsonFormFieldValue.VersionReference,
									jsonFormFieldValue.Value,
									jsonFormFieldValue.MetaData
								);
							}).ToList()
						};
					default:
						// Thrown only to send an unrecognised type into the catch block.
						throw new UnknownAutomationRuleOptionTypeException();
				}
			}
			catch (Exception exception)
			{
				// Logs a fixed message and then the full exception text, then returns the original
				// type and value list unchanged so nothing from the input is dropped.
				_logger.Error("Failed to convert automation rule option.");
				_logger.Error(exception.ToString());
				return new UnknownTypeAutomationRuleOption
				{
					Type = condition.Type,
					Value = condition.Value
				};
			}
		}

		/// <summary>
		/// Shape of one form-field value string; used only as a deserialisation target.
		/// </summary>
		private class JsonFormFieldValue
		{
			[JsonProperty("versionReference")]
			public string VersionReference { get; set; }

			[JsonProperty("value")]
			public string Value { get; set; }

			[JsonProperty("meta")]
			public JObject JsonMetaData { get; set; }

			/// <summary>
			/// Writes the meta object back as compact JSON without whitespace. If "meta" is absent,
			/// JsonMetaData is null and reading this throws, which the converter's catch turns into
			/// an unknown option.
			/// </summary>
			[JsonIgnore]
			public string MetaData { get { return JsonMetaData.ToString(Formatting.None); } }
		}

		private class JsonIssueFieldValue
		{
			[JsonProperty("versionReference")]
			public string VersionReference { get; set; }

			[JsonProperty("value")]
			public string Value { get; set; }

			[JsonProperty("meta")]
			public JObject JsonMetaData { get; set; }

			[JsonIgnore]
			public string MetaData { get { return JsonMetaData.ToString(Formatting.None); } }
		}

		/// <summary>
		/// Carries no data; its type alone marks the unknown-type path.
		/// </summary>
		private class UnknownAutomationRuleOptionTypeException : Exception
		{
		}
	}
}

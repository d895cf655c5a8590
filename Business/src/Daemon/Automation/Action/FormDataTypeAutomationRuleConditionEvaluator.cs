/*
 * Decides whether a form-status-changed event satisfies a rule's form-data conditions by comparing
 * each referenced field's latest stored value with the value in the rule. EvaluateAsync first
 * requires every expression to target the event form's template. It then groups the expressions'
 * conditions by field version reference and, for each condition it evaluates, reads the newest
 * history row for that field and form from the project's realm. ExpressionOperation picks the
 * comparison: it handles emptiness operators first, then parses numbers, typed date metadata or
 * ids according to the field's content type. It hands the parsed values to the text, equals-only
 * or IComparable helpers.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Business.Contract.Manager;
using Business.Contract.Model.AutomationRule.Condition;
using Business.Contract.Model.Form;
using Business.Contract.Model.Form.Field;
using Business.Contract.Model.Form.Field.MetaData;
using Business.Context.Project;
using Business.Daemon.Automation.EventEmitter.EventArgument;
using Business.Daemon.Automation.RuleConditionEvaluator;
using Business.Extension.Context;
using Business.Model.EntityConverter.Form.Field.MetaData;
using Common.Contract.Converter;
using Common.Contract.Logger;
using Common.Extension;
using Data.RealmDatabase.Query;
using Newtonsoft.Json.Bson;
using Realms;
using ExtendedRealmQuery = Data.RealmDatabase.Query.ExtendedRealmQuery<Data.RealmDatabase.Model.Form.Field.RealmFormFieldHistory>;

namespace Business.Daemon.Automation.Action
{
    class FormDataTypeAutomationRuleConditionEvaluator : AbstractAutomationRuleConditionEvaluator<IFormDataTypeAutomationRuleCondition>
    {
        /// <summary>
        /// Together with the project context provider, this resolves the project context whose
        /// realm service is queried for form field history.
        /// </summary>
        private readonly IBusinessContextManager _businessContextManager;
        private readonly IProjectContextProvider _projectContextProvider;
        /// <summary>
        /// Turns the field type string stored on a history row's field template into the content
        /// type that selects the comparison in ExpressionOperation.
        /// </summary>
        private readonly IEnumConverter<FormFieldTemplateContentType> _formFieldTemplateContentTypeEnumConverter;
        /// <summary>
        /// Parses JSON metadata, from either a history row or a rule expression, into the typed
        /// metadata interfaces cast to in ExpressionOperation.
        /// </summary>
        private readonly IFormFieldHistoryMetaDataConverter _formFieldHistoryMetaDataConverter;

        public FormDataTypeAutomationRuleConditionEvaluator(ILogger logger, IFormDataTypeAutomationRuleCondition automationRuleCondition, IBusinessContextManager businessContextManager, IProjectContextProvider projectContextProvider, IEnumConverter<FormFieldTemplateContentType> formFieldTemplateContentTypeEnumConverter, IFormFieldHistoryMetaDataConverter formFieldMetaDataConverter) : base(logger, automationRuleCondition)
        {
            // Each dependency is asserted non-null before any field is assigned. The converter
            // parameter named formFieldMetaDataConverter is stored in the history metadata
            // converter field.
            businessContextManager.AssertNotNull(nameof(businessContextManager));
            projectContextProvider.AssertNotNull(nameof(projectContextProvider));
            formFieldTemplateContentTypeEnumConverter.AssertNotNull(nameof(formFieldTemplateContentTypeEnumConverter));
            formFieldMetaDataConverter.AssertNotNull(nameof(formFieldMetaDataConverter));
            _businessContextManager = businessContextManager;
            _projectContextProvider = projectContextProvider;
            _formFieldTemplateContentTypeEnumConverter = formFieldTemplateContentTypeEnumConverter;
            _formFieldHistoryMetaDataConverter = formFieldMetaDataConverter;
        }

        /// <summary>
        /// Returns true only when the form matches every expression's template and every field
        /// group has at least one satisfied condition. With no expressions at all, the template
        /// check finds nothing and All over no groups yields true.
        /// </summary>
        public override async Task<bool> EvaluateAsync(AutomationEventArgument eventArg)
        {
            IForm form = null;
            // Only status-changed events carry a form this evaluator accepts. Any other argument
            // type throws UnsupportedEventArgumentException, not false.
            switch (eventArg)
            {
                case FormStatusChangedTypeAutomationEventArgument formStatusChangedTypeAutomationEventArgument:
                    form = formStatusChangedTypeAutomationEventArgument.Form;
                    break;
                default:
                    throw new UnsupportedEventArgumentException();
            }

            // Any single expression naming another template code rejects the whole condition
            // before the database is touched. For example, two expressions for templates "A" and
            // "B" can never both match one form, so the result is always false.
            if (AutomationRuleCondition.Expressions.Any(exp => exp.FormTemplateCode != form.FormTemplate.Code))
            {
                return false;
            }
            // Conditions on the same field are ORed and different fields are ANDed. For example,
            // conditions F1 Equals "x", F1 Equals "y" and F2 IsNotEmpty give (F1 is "x" or F1 is
            // "y") and F2 is not empty. Any and All short-circuit, so later conditions in a group,
            // and later groups, are not read once the outcome is known.
            return AutomationRuleCondition.Expressions
                .SelectMany(x => x.Conditions)
                .GroupBy(x => x.VersionReference)
                .All(conditionsPerField => conditionsPerField.Any(expression =>
                                    {
                                        // A null value or metadata on a condition that gets
                                        // evaluated throws, even for content types that only use
                                        // one of the two. Conditions skipped by short-circuiting
                                        // are not checked.
                                        if (expression.Value == null || expression.MetaData == null)
                                        {
                                            throw new NullExpressionValueOrMetaException();
                                        }
                                        // These defaults stand when no history row exists: value
                                        // and metadata stay empty and the content type stays at
                                        // its default. ExpressionOperation resolves an empty value
                                        // before the content type is consulted.
                                        string formFieldLatestValue = string.Empty;
                                        string formFieldLatestMetaData = string.Empty;
                                        FormFieldTemplateContentType formFieldContentType = default(FormFieldTemplateContentType);
                                        // The locals above are assigned inside the realm callback
                                        // and read after it returns, in the comparison on the last
                                        // line of the lambda.
                                        _projectContextProvider.GetProjectContext(_businessContextManager).ProjectRealmService.ExecuteInRealmThread((Action<Realm>)(realm =>
                                        {
                                            // Rows match on the condition's field version
                                            // reference and the event form's id. Sorting then
                                            // happens in memory on the materialised list: a row
                                            // with no received date is ranked as newest by
                                            // treating it as DateTimeOffset.MaxValue. Rows with
                                            // equal received dates are ordered by the later
                                            // created date.
                                            var latestHistory = new ExtendedRealmQuery(realm).Where(x => x.FormFieldTemplate.VersionReference == expression.VersionReference && x.FormId == form.Id)
                                                .ToList()
                                                .OrderByDescending(x => x.ReceivedDate ?? DateTimeOffset.MaxValue)
                                                .ThenByDescending(x => x.CreatedDate)
                                                .FirstOrDefault();

                                            // Null Value or Meta on the chosen row are normalised
                                            // to empty strings, so the later empty checks treat a
                                            // missing value and a null one alike.
                                            if (latestHistory != null)
                                            {
                                                formFieldLatestValue = latestHistory.Value ?? string.Empty;
                                                formFieldLatestMetaData = latestHistory.Meta ?? string.Empty;
                                                // The content type comes from the history row's
                                                // field template, not from the rule expression.
                                                formFieldContentType = _formFieldTemplateContentTypeEnumConverter.FromString(latestHistory.FormFieldTemplate.FieldType);
                                            }
                                        }));
                                        return ExpressionOperation(formFieldLatestValue, formFieldLatestMetaData, expression.Value, expression.MetaData, expression.Operator, formFieldContentType);
                                    }));
        }

        /// <summary>
        /// Returns whether the form's latest value and metadata satisfy one condition. Emptiness is
        /// handled before any parsing. After that, the content type decides how the stored value or
        /// metadata is interpreted, and which helper applies the operator.
        /// </summary>
        private bool ExpressionOperation(string formValue, string formMetaData, string expressionValue, string expressionMetaData, FormDataExpressionOperator @operator, FormFieldTemplateContentType contentType)
        {
            // IsEmpty and IsNotEmpty look only at the form value and never reach the content type
            // switch, so they work for every field type, including ones that would otherwise
            // throw.
            switch (@operator)
            {
                case FormDataExpressionOperator.IsNotEmpty:
                    return formValue != string.Empty;
                case FormDataExpressionOperator.IsEmpty:
                    return formValue == string.Empty;
                case FormDataExpressionOperator.Equals:
                    // An empty rule value with Equals matches a field that has no value. Any other
                    // Equals falls through to the typed comparison below.
                    if (formValue == string.Empty && expressionValue == string.Empty)
                    {
                        return true;
                    }
                    break;
                default:
                    break;
            }

            // From here on, a missing form value makes every remaining operator false. For
            // example, IsGreaterThan on a field with no history returns false instead of
            // attempting to parse an empty string.
            if (string.IsNullOrEmpty(formValue))
            {
                return false;
            }
            // Content types listed here choose the comparison. HyperlinkButton and any type not
            // listed throw.
            switch (contentType)
            {
                case FormFieldTemplateContentType.Decimal:
                    // Decimal and Measurement parse both strings with decimal.Parse, which throws
                    // FormatException on text that is not a number. For example, form "12.5"
                    // against rule "10" with IsGreaterThan gives a CompareTo result above 0, so
                    // true.
                    return ComparableTypeOperation(decimal.Parse(formValue), decimal.Parse(expressionValue), @operator);
                case FormFieldTemplateContentType.Integer:
                    // Integer and Percentage parse with int.Parse, so a value like "12.5" or one
                    // outside the int range throws instead of comparing.
                    return ComparableTypeOperation(int.Parse(formValue), int.Parse(expressionValue), @operator);
                case FormFieldTemplateContentType.Measurement:
                    return ComparableTypeOperation(decimal.Parse(formValue), decimal.Parse(expressionValue), @operator);
                case FormFieldTemplateContentType.Percentage:
                    return ComparableTypeOperation(int.Parse(formValue), int.Parse(expressionValue), @operator);
                case FormFieldTemplateContentType.CreatedDate:
                    // Date-like types compare the DateTime held in the parsed metadata, not the
                    // value string. A null date on either side becomes DateTime.MinValue, so it
                    // sorts before every real date. The value string still has to be non-empty to
                    // get here.
                    var formDateTimeCreatedDateTimeMetaData = (ICreatedDateFormFieldHistoryMetaData)_formFieldHistoryMetaDataConverter.FromJson(formMetaData, contentType).ResolveAsync().Result;
                    var formDateTimeCreatedDateTime = formDateTimeCreatedDateTimeMetaData.DateTime ?? DateTime.MinValue;
                    var expressionDateTimeCreatedDateTimeMetaData = (ICreatedDateFormFieldHistoryMetaData)_formFieldHistoryMetaDataConverter.FromJson(expressionMetaData, contentType).ResolveAsync().Result;
                    var expressionDateTimeCreatedDateTime = expressionDateTimeCreatedDateTimeMetaData.DateTime ?? DateTime.MinValue;
                    return ComparableTypeOperation(formDateTimeCreatedDateTime, expressionDateTimeCreatedDateTime, @operator);
                case FormFieldTemplateContentType.Date:
                    // Date fields read the Date property of their metadata. The same MinValue
                    // substitution applies.
                    var formDateFieldSelectedDateMetaData = (IDateFormFieldHistoryMetaData)_formFieldHistoryMetaDataConverter.FromJson(formMetaData, contentType).ResolveAsync().Result;
                    var formDateFieldSelectedDate = formDateFieldSelectedDateMetaData.Date ?? DateTime.MinValue;
                    var expressionDateFieldSelectedDateMetaData = (IDateFormFieldHistoryMetaData)_formFieldHistoryMetaDataConverter.FromJson(expressionMetaData, contentType).ResolveAsync().Result;
                    var expressionDateFieldSelectedDate = expressionDateFieldSelectedDateMetaData.Date ?? DateTime.MinValue;
                    return ComparableTypeOperation(formDateFieldSelectedDate, expressionDateFieldSelectedDate, @operator);
                case FormFieldTemplateContentType.DateTime:
                    // DateTime fields read the DateTime property.
                    var formDateTimeFieldSelectedDateTimeMetaData = (IDateTimeFormFieldHistoryMetaData)_formFieldHistoryMetaDataConverter.FromJson(formMetaData, contentType).ResolveAsync().Result;
                    var formDateTimeFieldSelectedDateTime = formDateTimeFieldSelectedDateTimeMetaData.DateTime ?? DateTime.MinValue;
                    var expressionDateTimeFieldSelectedDateTimeMetaData = (IDateTimeFormFieldHistoryMetaData)_formFieldHistoryMetaDataConverter.FromJson(expressionMetaData, contentType).ResolveAsync().Result;
                    var expressionDateTimeFieldSelectedDateTime = expressionDateTimeFieldSelectedDateTimeMetaData.DateTime ?? DateTime.MinValue;
                    return ComparableTypeOperation(formDateTimeFieldSelectedDateTime, expressionDateTimeFieldSelectedDateTime, @operator);
                case FormFieldTemplateContentType.ReadOnlyDate:
                    // Read-only date fields use their own metadata interface but compare the same
                    // way as Date.
                    var formReadOnlyDateSelectedDateMetaData = (IReadOnlyDateFormFieldHistoryMetaData)_formFieldHistoryMetaDataConverter.FromJson(formMetaData, contentType).ResolveAsync().Result;
                    var formReadOnlyDateSelectedDate = formReadOnlyDateSelectedDateMetaData.Date ?? DateTime.MinValue;
                    var expressionReadOnlyDateSelectedDateMetaData = (IReadOnlyDateFormFieldHistoryMetaData)_formFieldHistoryMetaDataConverter.FromJson(expressionMetaData, contentType).ResolveAsync().Result;
                    var expressionReadOnlyDateSelectedDate = expressionReadOnlyDateSelectedDateMetaData.Date ?? DateTime.MinValue;
                    return ComparableTypeOperation(formReadOnlyDateSelectedDate, expressionReadOnlyDateSelectedDate, @operator);
                case FormFieldTemplateContentType.ReadOnlyDateTime:
                    // Read-only date-time fields read DateTime from their own metadata interface.
                    var formReadOnlyDateTimeSelectedDateTimeMetaData = (IReadOnlyDateTimeFormFieldHistoryMetaData)_formFieldHistoryMetaDataConverter.FromJson(formMetaData, contentType).ResolveAsync().Result;
                    var formReadOnlyDateTimeSelectedDateTime = formReadOnlyDateTimeSelectedDateTimeMetaData.DateTime ?? DateTime.MinValue;
                    var expressionReadOnlyDateTimeSelectedDateTimeMetaData = (IReadOnlyDateTimeFormFieldHistoryMetaData)_formFieldHistoryMetaDataConverter.FromJson(expressionMetaData, contentType).ResolveAsync().Result;
                    var expressionReadOnlyDateTimeSelectedDateTime = expressionReadOnlyDateTimeSelectedDateTimeMetaData.DateTime ?? DateTime.MinValue;
                    return ComparableTypeOperation(formReadOnlyDateTimeSelectedDateTime, expressionReadOnlyDateTimeSelectedDateTime, @operator);
                case FormFieldTemplateContentType.ReadOnlyTime:
                    // Read-only time and Time fields read a Time property, with the same MinValue
                    // default for null, so comparison uses the full DateTime value.
                    var formReadOnlyTimeSelectedTimeMetaData = (IReadOnlyTimeFormFieldHistoryMetaData)_formFieldHistoryMetaDataConverter.FromJson(formMetaData, contentType).ResolveAsync().Result;
                    var formReadOnlyTimeSelectedTime = formReadOnlyTimeSelectedTimeMetaData.Time ?? DateTime.MinValue;
                    var expressionReadOnlyTimeSelectedTimeMetaData = (IReadOnlyTimeFormFieldHistoryMetaData)_formFieldHistoryMetaDataConverter.FromJson(expressionMetaData, contentType).ResolveAsync().Result;
                    var expressionReadOnlyTimeSelectedTime = expressionReadOnlyTimeSelectedTimeMetaData.Time ?? DateTime.MinValue;
                    return ComparableTypeOperation(formReadOnlyTimeSelectedTime, expressionReadOnlyTimeSelectedTime, @operator);
                case FormFieldTemplateContentType.Time:
                    // Time fields read Time from their own metadata interface and compare the same
                    // way as ReadOnlyTime.
                    var formTimeSelectedTimeMetaData = (ITimeFormFieldHistoryMetaData)_formFieldHistoryMetaDataConverter.FromJson(formMetaData, contentType).ResolveAsync().Result;
                    var formTimeSelectedTime = formTimeSelectedTimeMetaData.Time ?? DateTime.MinValue;
                    var expressionTimeSelectedTimeMetaData = (ITimeFormFieldHistoryMetaData)_formFieldHistoryMetaDataConverter.FromJson(expressionMetaData, contentType).ResolveAsync().Result;
                    var expressionTimeSelectedTime = expressionTimeSelectedTimeMetaData.Time ?? DateTime.MinValue;
                    return ComparableTypeOperation(formTimeSelectedTime, expressionTimeSelectedTime, @operator);
                // Text-like types support Contains and Equals on the raw value string. Ordering
                // operators such as IsLessThan throw for them.
                case FormFieldTemplateContentType.TextMultiLine:
                case FormFieldTemplateContentType.Url:
                case FormFieldTemplateContentType.Email:
                case FormFieldTemplateContentType.Tel:
                case FormFieldTemplateContentType.Tags:
                case FormFieldTemplateContentType.ReadOnlyText:
                case FormFieldTemplateContentType.Text:
                    return TextBasedOperation(formValue, expressionValue, @operator);
                // List and RichText values are compared only for exact equality of the whole value
                // string.
                case FormFieldTemplateContentType.List:
                case FormFieldTemplateContentType.RichText:
                    return TextBasedEqualsOnlyOperation(formValue, expressionValue, @operator);
                case FormFieldTemplateContentType.CreatedByUser:
                    // User and team fields compare the ids parsed from the two metadata JSON
                    // strings, not the value strings, and only with Equals.
                    var createdByUserIdValue = ((ICreatedByUserFormFieldHistoryMetaData)_formFieldHistoryMetaDataConverter.FromJson(formMetaData, contentType).ResolveAsync().Result).UserId;
                    var createdByUserIdExpressionValue = ((ICreatedByUserFormFieldHistoryMetaData)_formFieldHistoryMetaDataConverter.FromJson(expressionMetaData, contentType).ResolveAsync().Result).UserId;
                    return TextBasedEqualsOnlyOperation(createdByUserIdValue, createdByUserIdExpressionValue, @operator);
                case FormFieldTemplateContentType.UserList:
                    // UserList fields read UserId from their own metadata interface.
                    var userListIdValue = ((IUserListFormFieldHistoryMetaData)_formFieldHistoryMetaDataConverter.FromJson(formMetaData, contentType).ResolveAsync().Result).UserId;
                    var userListIdExpressionValue = ((IUserListFormFieldHistoryMetaData)_formFieldHistoryMetaDataConverter.FromJson(expressionMetaData, contentType).ResolveAsync().Result).UserId;
                    return TextBasedEqualsOnlyOperation(userListIdValue, userListIdExpressionValue, @operator);
                case FormFieldTemplateContentType.CreatedByTeam:
                    // CreatedByTeam and TeamList fields compare TeamId in the same way.
                    var createdByTeamIdValue = ((ICreatedByTeamFormFieldHistoryMetaData)_formFieldHistoryMetaDataConverter.FromJson(formMetaData, contentType).ResolveAsync().Result).TeamId;
                    var createdByTeamIdExpressionValue = ((ICreatedByTeamFormFieldHistoryMetaData)_formFieldHistoryMetaDataConverter.FromJson(expressionMetaData, contentType).ResolveAsync().Result).TeamId;
                    return TextBasedEqualsOnlyOperation(createdByTeamIdValue, createdByTeamIdExpressionValue, @operator);
                case FormFieldTemplateContentType.TeamList:
                    // TeamList fields read TeamId from their own metadata interface.
                    var teamListIdValue = ((ITeamListFormFieldHistoryMetaData)_formFieldHistoryMetaDataConverter.FromJson(formMetaData, contentType).ResolveAsync().Result).TeamId;
                    var teamListIdExpressionValue = ((ITeamListFormFieldHistoryMetaData)_formFieldHistoryMetaDataConverter.FromJson(expressionMetaData, contentType).ResolveAsync().Result).TeamId;
                    return TextBasedEqualsOnlyOperation(teamListIdValue, teamListIdExpressionValue, @operator);
                // HyperlinkButton is listed with default, so it throws the same exception as an
                // unknown content type.
                case FormFieldTemplateContentType.HyperlinkButton:
                default:
                    throw new UnspportedExpressionOperationException();
            }
        }

        /// <summary>
        /// Contains uses string.Contains, an ordinal, case-sensitive substring test. For example,
        /// "Hello" contains "ell" but not "ELL". Equals is exact string equality. Other operators
        /// throw.
        /// </summary>
        private static bool TextBasedOperation(string formValue, string expressionValue, FormDataExpressionOperator @operator)
        {
            switch (@operator)
            {
                case FormDataExpressionOperator.Contains:
                    return formValue.Contains(expressionValue);
                case FormDataExpressionOperator.Equals:
                    return formValue == expressionValue;
                default:
                    throw new UnspportedExpressionOperationException();
            }
        }

        /// <summary>
        /// Accepts only Equals, using exact string equality. Every other operator throws.
        /// </summary>
        private static bool TextBasedEqualsOnlyOperation(string formValue, string expressionValue, FormDataExpressionOperator @operator)
        {
            switch (@operator)
            {
                case FormDataExpressionOperator.Equals:
                    return formValue == expressionValue;
                default:
                    throw new UnspportedExpressionOperationException();
            }
        }

        /// <summary>
        /// Maps each ordering operator to the sign of CompareTo. For example, two dates one day
        /// apart give a negative result for the earlier one, so IsLessThan is true and Equals is
        /// false. IsEmpty, IsNotEmpty and Contains are not handled here and throw.
        /// </summary>
        private static bool ComparableTypeOperation<TValue>(TValue formValue, TValue expressionValue, FormDataExpressionOperator @operator) where TValue : IComparable
        {
            switch (@operator)
            {
                case FormDataExpressionOperator.IsLessThan:
                    return formValue.CompareTo(expressionValue) < 0;
                case FormDataExpressionOperator.IsLessThanOrEquals:
                    return formValue.CompareTo(expressionValue) <= 0;
                case FormDataExpressionOperator.Equals:
                    return formValue.CompareTo(expressionValue) == 0;
                case FormDataExpressionOperator.IsGreaterThanOrEquals:
                    return formValue.CompareTo(expressionValue) >= 0;
                case FormDataExpressionOperator.IsGreaterThan:
                    return formValue.CompareTo(expressionValue) > 0;
                default:
                    throw new UnspportedExpressionOperationException();
            }
        }

        /// <summary>
        /// Thrown when an operator or content type has no comparison. It is private, so callers
        /// outside this class can only catch it as Exception.
        /// </summary>
        private class UnspportedExpressionOperationException : Exception
        {
            public UnspportedExpressionOperationException()
            {
            }
        }

        /// <summary>
        /// Thrown during evaluation when a condition lacks its value or metadata.
        /// </summary>
        private class NullExpressionValueOrMetaException : Exception
        {
            public NullExpressionValueOrMetaException()
            {
            }
        }
    }
}

/*
 * Decides whether an issue whose status has just changed meets a rule condition built from field
 * expressions. EvaluateAsync first requires every expression to name the issue's template. It then
 * flattens the conditions of all expressions, groups them by field version reference, and reads
 * the issue's latest field history for each condition from the project realm. ExpressionOperation
 * turns that stored value and metadata into a boolean: emptiness checks come first, then a
 * comparison chosen by the field template's content type, handed to ComparableTypeOperation,
 * TextBasedOperation or TextBasedEqualsOnlyOperation. Unsupported events, operators and content
 * types, and missing expression values, raise exceptions instead of returning false.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Business.Contract.Model.AutomationRule.Condition;
using Business.Context.Project;
using Business.Daemon.Automation.EventEmitter.EventArgument;
using Business.Daemon.Automation.RuleConditionEvaluator;
using Business.Contract.Model.Issue;
using Business.Model.EntityConverter;
using Data.RealmDatabase.Model.Issue;
using Data.RealmDatabase.Query;
using Business.Contract.Model.Issue.Field;
using Business.Contract.Model.Issue.Field.MetaData;
using Business.Extension.Context;
using Business.Model.EntityConverter.Issue.Field.MetaData;
using Common.Contract.Logger;
using Common.Extension;
using Business.Contract.Manager;

namespace Business.Daemon.Automation.Action
{
    /// <summary>
    /// One instance evaluates the single condition passed to the base constructor, using the
    /// services below to reach the project realm and to convert stored templates and metadata.
    /// </summary>
    internal class IssueDataTypeAutomationRuleConditionEvaluator : AbstractAutomationRuleConditionEvaluator<IIssueDataTypeAutomationRuleCondition>
    {
        private readonly IBusinessContextManager _businessContextManager;
        /// <summary>
        /// Used together with the business context manager: each lookup resolves the project
        /// context from that manager, which gives access to the project realm service.
        /// </summary>
        private readonly IProjectContextProvider _projectContextProvider;
        /// <summary>
        /// Converts the realm field template found on a history entry into the business template,
        /// whose ContentType picks the comparison branch in ExpressionOperation.
        /// </summary>
        private readonly IEntityConverter<RealmIssueFieldTemplate, IIssueFieldTemplate> _issueFieldTemplateEntityConverter;
        /// <summary>
        /// Parses history and expression metadata JSON into typed metadata for date, time, user and
        /// team fields; the constructor's issueFieldMetaDataConverter parameter is stored here.
        /// </summary>
        private readonly IIssueFieldHistoryMetaDataConverter _issueFieldHistoryMetaDataConverter;

        public IssueDataTypeAutomationRuleConditionEvaluator(
            ILogger logger,
            IIssueDataTypeAutomationRuleCondition automationRuleCondition,
            IBusinessContextManager businessContextManager,
            IProjectContextProvider projectContextProvider,
            IEntityConverter<RealmIssueFieldTemplate, IIssueFieldTemplate> issueFieldTemplateEntityConverter,
            IIssueFieldHistoryMetaDataConverter issueFieldMetaDataConverter
        ) : base(logger, automationRuleCondition)
        {
            businessContextManager.AssertNotNull(nameof(businessContextManager));
            projectContextProvider.AssertNotNull(nameof(projectContextProvider));
            issueFieldTemplateEntityConverter.AssertNotNull(nameof(issueFieldTemplateEntityConverter));
            issueFieldMetaDataConverter.AssertNotNull(nameof(issueFieldMetaDataConverter));

            _businessContextManager = businessContextManager;
            _projectContextProvider = projectContextProvider;
            _issueFieldTemplateEntityConverter = issueFieldTemplateEntityConverter;
            _issueFieldHistoryMetaDataConverter = issueFieldMetaDataConverter;
        }

        /// <summary>
        /// Returns true only when the template check passes and every field group passes; with an
        /// empty expression list, Any finds nothing to reject and All over no groups is true, so
        /// the result is true.
        /// </summary>
        public override async Task<bool> EvaluateAsync(AutomationEventArgument eventArg)
        {
            IIssue issue = null;

            switch (eventArg)
            {
                // Only the status-changed argument is accepted; an issue-created argument or any
                // other type is rejected with UnsupportedEventArgumentException.
                case IssueStatusChangedTypeAutomationEventArgument issueStatusChangedEventArg:
                    issue = issueStatusChangedEventArg.Issue;
                    break;
                default:
                    throw new UnsupportedEventArgumentException();
            }

            /* issue template type check */
            if (AutomationRuleCondition.Expressions.Any(exp => exp.IssueTemplateCode != issue.IssueTemplate.Code))
            {
                // A single expression for another template makes the whole condition false, before
                // any realm access or value parsing takes place.
                return false;
            }

            /* field expression check */
            return AutomationRuleCondition.Expressions.SelectMany(x => x.Conditions)
                .GroupBy(x => x.VersionReference)
                .All(conditionsPerField => 
                    /* 
                     * all conditions should pass the check
                     * (at least need to do one condition per field expression) 
                     */
                    conditionsPerField.Any(expression =>
                    {
                        // Within a field group, Any makes the conditions alternatives, and All
                        // across groups makes every field required. For example, field A with [>5,
                        // <2] and field B with [= x] gives (A>5 or A<2) and B = x. Any stops at
                        // the first passing condition, so this check and the lookup below run only
                        // for conditions that are actually reached.
                        if (expression.Value == null || expression.MetaData == null)
                        {
                            // A null on a reached condition aborts the whole evaluation rather
                            // than failing only that condition; a null on a later condition in a
                            // group whose earlier condition already passed is never seen.
                            throw new NullExpressionValueOrMetaException();
                        };

                        // These defaults remain when the field has no history: an empty value and
                        // empty metadata with a null template, which ExpressionOperation treats as
                        // an empty field.
                        string issueFieldLatestValue = string.Empty;
                        string issueFieldLatestMetaData = string.Empty;
                        IIssueFieldTemplate issueFieldTemplate = null;

                        // The locals above carry the results out of the ExecuteInRealmThread
                        // callback. Each reached condition runs its own query, even when several
                        // conditions target the same field.
                        _projectContextProvider.GetProjectContext(_businessContextManager)
                            .ProjectRealmService.ExecuteInRealmThread(realm =>
                            {
                                /* get latest issue field value and meta */
                                var issueFieldLatest = new ExtendedRealmQuery<RealmIssueFieldHistory>(realm)
                                    .Where(x =>
                                        x.IssueFieldTemplate.VersionReference == expression.VersionReference &&
                                        x.IssueId == issue.Id
                                    )
                                    .ToList()
                                    .OrderByDescending(x => x.ReceivedDate ?? DateTimeOffset.MaxValue)
                                    .ThenByDescending(x => x.CreatedDate)
                                    .FirstOrDefault();

                                // Sorting happens in memory after ToList. An entry with no
                                // ReceivedDate counts as MaxValue and so ranks as the newest, and
                                // ties fall back to CreatedDate descending. For example, with
                                // entries received at 09:00 and 10:00 plus one with no received
                                // date, the one with no received date is taken. When no entry
                                // matches the field and issue, the defaults above are kept.
                                if (issueFieldLatest == null)
                                {
                                    return;
                                }
                                // A stored null value or meta becomes an empty string, so it
                                // counts as empty for the IsEmpty, IsNotEmpty and Equals checks.
                                issueFieldLatestValue = issueFieldLatest.Value ?? string.Empty;
                                issueFieldLatestMetaData = issueFieldLatest.Meta ?? string.Empty;

                                // A fresh conversion context is created for each lookup and
                                // disposed right after it. The asynchronous conversion is blocked
                                // on here because the realm callback is not async.
                                using (var ctx = ConversionContext.CreateNew())
                                {
                                    issueFieldTemplate = _issueFieldTemplateEntityConverter.Convert(issueFieldLatest.IssueFieldTemplate, ctx)
                                        .ResolveAsync().GetAwaiter().GetResult();
                                }
                            });

                        /* compare the issue field value with expression */
                        return ExpressionOperation(
                            issueValue: issueFieldLatestValue,
                            issueMetaData: issueFieldLatestMetaData,
                            expressionValue: expression.Value,
                            expressionMetaData: expression.MetaData,
                            @operator: expression.Operator,
                            issueFieldTemplate: issueFieldTemplate
                        );
                    })
                );
        }

        /// <summary>
        /// Compares the issue field value with expression value base on expression operator.
        /// </summary>
        /// <exception cref="UnspportedExpressionOperationException">Thrown if the field content type and expression operator combination is not supported.</exception>
        private bool ExpressionOperation(
            string issueValue,
            string issueMetaData,
            string expressionValue,
            string expressionMetaData,
            IssueDataExpressionOperator @operator,
            IIssueFieldTemplate issueFieldTemplate
        )
        {
            /* if issue has value */
            switch (@operator)
            {
                // Emptiness is judged on the raw value string for every content type, before the
                // template is consulted, so IsEmpty and IsNotEmpty never reach the content-type
                // switch and never throw for an unknown type.
                case IssueDataExpressionOperator.IsNotEmpty:
                    return issueValue != string.Empty;
                case IssueDataExpressionOperator.IsEmpty:
                    return issueValue == string.Empty;
                case IssueDataExpressionOperator.Equals:
                    // Equals succeeds when both strings are empty. Any other Equals falls through
                    // to the typed comparison below, as do Contains and the ordering operators.
                    if (issueValue == string.Empty && expressionValue == string.Empty)
                    {
                        return true;
                    }
                    break;
            }

            /* if issue is empty this condition will never be true */
            if (string.IsNullOrEmpty(issueValue))
            {
                // This guard also keeps empty strings away from the parsers below. For example,
                // IsLessThan '5' on an empty Integer field returns false instead of throwing.
                return false;
            }

            /* compare values */
            var contentType = issueFieldTemplate?.ContentType ?? IssueFieldTemplateContentType.Unknown;
            // A null template maps to Unknown, which has no case below and so ends in the default
            // exception.
            switch (contentType)
            {
                /* Decimal */
                case IssueFieldTemplateContentType.Decimal:
                case IssueFieldTemplateContentType.ReadOnlyDecimal:
                    // Both strings go through decimal.Parse with the current culture, so a
                    // non-numeric expression value throws FormatException. For example, issue
                    // '12.5', expression '10' and IsGreaterThan: 12.5 compared to 10 is positive,
                    // so the result is true.
                    return ComparableTypeOperation(
                        issueValue: decimal.Parse(issueValue),
                        expressionValue: decimal.Parse(expressionValue),
                        @operator);

                /* Integer */
                case IssueFieldTemplateContentType.Integer:
                case IssueFieldTemplateContentType.ReadOnlyInteger:
                    // int.Parse rejects fractions and throws OverflowException outside the Int32
                    // range, so a value such as '3.5' in an Integer field throws FormatException.
                    return ComparableTypeOperation(
                        issueValue: int.Parse(issueValue),
                        expressionValue: int.Parse(expressionValue),
                        @operator);

                /* DateTime */
                case IssueFieldTemplateContentType.DateTime:
                {
                    // Date and time fields are compared on their parsed metadata, not on the raw
                    // value string, which only has to be non-empty to get here. The converter is
                    // chosen by content type and its result is cast to a specific metadata
                    // interface, so a result of another type throws InvalidCastException. A
                    // missing date becomes DateTime.MinValue and so sorts before any set date.
                    var issueDateTimeMeta = (ICreatedDateIssueFieldHistoryMetaData)_issueFieldHistoryMetaDataConverter.FromJson(issueMetaData, contentType).ResolveAsync().Result;
                    var expressionDateTimeMeta = (ICreatedDateIssueFieldHistoryMetaData)_issueFieldHistoryMetaDataConverter.FromJson(expressionMetaData, contentType).ResolveAsync().Result;
                    return ComparableTypeOperation(
                        issueValue: issueDateTimeMeta.DateTime ?? DateTime.MinValue,
                        expressionValue: expressionDateTimeMeta.DateTime ?? DateTime.MinValue,
                        @operator);
                }

                /* Date */
                case IssueFieldTemplateContentType.Date:
                {
                    // Reads the Date property from the parsed metadata, with a missing date again
                    // becoming DateTime.MinValue.
                    var issueDateMeta = (IDateIssueFieldHistoryMetaData)_issueFieldHistoryMetaDataConverter.FromJson(issueMetaData, contentType).ResolveAsync().Result;
                    var expressionDateMeta = (IDateIssueFieldHistoryMetaData)_issueFieldHistoryMetaDataConverter.FromJson(expressionMetaData, contentType).ResolveAsync().Result;
                    return ComparableTypeOperation(
                        issueValue: issueDateMeta.Date ?? DateTime.MinValue,
                        expressionValue: expressionDateMeta.Date ?? DateTime.MinValue,
                        @operator);
                }

                /* Due Date */
                case IssueFieldTemplateContentType.DueDate:
                {
                    // DueDate casts to the date-time metadata interface and reads its DateTime
                    // property, not Date.
                    var issueDueDateTimeMeta = (IDateTimeIssueFieldHistoryMetaData)_issueFieldHistoryMetaDataConverter.FromJson(issueMetaData, contentType).ResolveAsync().Result;
                    var expressionDueDateTimeMeta = (IDateTimeIssueFieldHistoryMetaData)_issueFieldHistoryMetaDataConverter.FromJson(expressionMetaData, contentType).ResolveAsync().Result;
                    return ComparableTypeOperation(
                        issueValue: issueDueDateTimeMeta.DateTime ?? DateTime.MinValue,
                        expressionValue: expressionDueDateTimeMeta.DateTime ?? DateTime.MinValue,
                        @operator);
                }

                /* ReadOnly Date */
                case IssueFieldTemplateContentType.ReadOnlyDate:
                {
                    // Read-only dates compare the Date property of their own metadata interface,
                    // the same way as editable dates.
                    var issueReadOnlyDateMeta = (IReadOnlyDateIssueFieldHistoryMetaData)_issueFieldHistoryMetaDataConverter.FromJson(issueMetaData, contentType).ResolveAsync().Result;
                    var expressionReadOnlyDateMeta = (IReadOnlyDateIssueFieldHistoryMetaData)_issueFieldHistoryMetaDataConverter.FromJson(expressionMetaData, contentType).ResolveAsync().Result;
                    return ComparableTypeOperation(
                        issueValue: issueReadOnlyDateMeta.Date ?? DateTime.MinValue,
                        expressionValue: expressionReadOnlyDateMeta.Date ?? DateTime.MinValue,
                        @operator);
                }

                /* ReadOnly DateTime */
                case IssueFieldTemplateContentType.ReadOnlyDateTime:
                {
                    // Read-only date-times compare the DateTime property, with a missing value
                    // becoming DateTime.MinValue.
                    var issueReadOnlyDateTimeMeta = (IReadOnlyDateTimeIssueFieldHistoryMetaData)_issueFieldHistoryMetaDataConverter.FromJson(issueMetaData, contentType).ResolveAsync().Result;
                    var expressionReadOnlyDateTimeMeta = (IReadOnlyDateTimeIssueFieldHistoryMetaData)_issueFieldHistoryMetaDataConverter.FromJson(expressionMetaData, contentType).ResolveAsync().Result;
                    return ComparableTypeOperation(
                        issueValue: issueReadOnlyDateTimeMeta.DateTime ?? DateTime.MinValue,
                        expressionValue: expressionReadOnlyDateTimeMeta.DateTime ?? DateTime.MinValue,
                        @operator);
                }

                /* ReadOnly Time */
                case IssueFieldTemplateContentType.ReadOnlyTime:
                {
                    // The whole value returned by Time is compared, including any date part it
                    // carries, not just the time of day.
                    var issueReadOnlyTimeMeta = (IReadOnlyTimeIssueFieldHistoryMetaData)_issueFieldHistoryMetaDataConverter.FromJson(issueMetaData, contentType).ResolveAsync().Result;
                    var expressionReadOnlyTimeMeta = (IReadOnlyTimeIssueFieldHistoryMetaData)_issueFieldHistoryMetaDataConverter.FromJson(expressionMetaData, contentType).ResolveAsync().Result;
                    return ComparableTypeOperation(
                        issueValue: issueReadOnlyTimeMeta.Time ?? DateTime.MinValue,
                        expressionValue: expressionReadOnlyTimeMeta.Time ?? DateTime.MinValue,
                        @operator);
                }

                /* Time */
                case IssueFieldTemplateContentType.Time:
                {
                    // Editable time fields follow the same rule as read-only ones, comparing the
                    // full Time value from the metadata.
                    var issueTimeMeta = (ITimeIssueFieldHistoryMetaData)_issueFieldHistoryMetaDataConverter.FromJson(issueMetaData, contentType).ResolveAsync().Result;
                    var expressionTimeMeta = (ITimeIssueFieldHistoryMetaData)_issueFieldHistoryMetaDataConverter.FromJson(expressionMetaData, contentType).ResolveAsync().Result;
                    return ComparableTypeOperation(
                        issueValue: issueTimeMeta.Time ?? DateTime.MinValue,
                        expressionValue: expressionTimeMeta.Time ?? DateTime.MinValue,
                        @operator);
                }

                /* Text */
                case IssueFieldTemplateContentType.EntityGroup:
                case IssueFieldTemplateContentType.Text:
                case IssueFieldTemplateContentType.Subject:
                    // Text-like fields support Contains and Equals on the raw strings; any
                    // ordering operator throws.
                    return TextBasedOperation(issueValue, expressionValue, @operator);

                /* Select List */
                case IssueFieldTemplateContentType.List:
                case IssueFieldTemplateContentType.Checkbox:
                    // Lists and checkboxes compare the stored value string exactly, so Equals is
                    // the only operator allowed.
                    return TextBasedEqualsOnlyOperation(issueValue, expressionValue, @operator);

                /* Created By User */
                case IssueFieldTemplateContentType.CreatedByUser:
                {
                    // User and team fields compare identifiers taken from the metadata, not the
                    // value string. The branches differ only in the metadata interface they cast
                    // to and in whether UserId or TeamId is read.
                    var issueUser = (ICreatedByUserIssueFieldHistoryMetaData)_issueFieldHistoryMetaDataConverter.FromJson(issueMetaData, contentType).ResolveAsync().Result;
                    var expressionUser = (ICreatedByUserIssueFieldHistoryMetaData)_issueFieldHistoryMetaDataConverter.FromJson(expressionMetaData, contentType).ResolveAsync().Result;
                    return TextBasedEqualsOnlyOperation(
                        issueValue: issueUser.UserId,
                        expressionValue: expressionUser.UserId,
                        @operator);
                }

                /* User List */
                case IssueFieldTemplateContentType.UserList:
                {
                    // A user list compares a single UserId from the metadata, so an Equals
                    // condition on it is a match on that one identifier.
                    var issueUser = (IUserListIssueFieldHistoryMetaData)_issueFieldHistoryMetaDataConverter.FromJson(issueMetaData, contentType).ResolveAsync().Result;
                    var expressionUser = (IUserListIssueFieldHistoryMetaData)_issueFieldHistoryMetaDataConverter.FromJson(expressionMetaData, contentType).ResolveAsync().Result;
                    return TextBasedEqualsOnlyOperation(
                        issueValue: issueUser.UserId,
                        expressionValue: expressionUser.UserId,
                        @operator);
                }

                /* Created By Team */
                case IssueFieldTemplateContentType.CreatedByTeam:
                {
                    // Created-by-team compares TeamId with Equals as the only accepted operator.
                    var issueTeam = (ICreatedByTeamIssueFieldHistoryMetaData)_issueFieldHistoryMetaDataConverter.FromJson(issueMetaData, contentType).ResolveAsync().Result;
                    var expressionTeam = (ICreatedByTeamIssueFieldHistoryMetaData)_issueFieldHistoryMetaDataConverter.FromJson(expressionMetaData, contentType).ResolveAsync().Result;
                    return TextBasedEqualsOnlyOperation(
                        issueValue: issueTeam.TeamId,
                        expressionValue: expressionTeam.TeamId,
                        @operator);
                }

                /* Team List */
                case IssueFieldTemplateContentType.TeamList:
                {
                    // A team list compares a single TeamId from the metadata in the same way.
                    var issueTeam = (ITeamListIssueFieldHistoryMetaData)_issueFieldHistoryMetaDataConverter.FromJson(issueMetaData, contentType).ResolveAsync().Result;
                    var expressionTeam = (ITeamListIssueFieldHistoryMetaData)_issueFieldHistoryMetaDataConverter.FromJson(expressionMetaData, contentType).ResolveAsync().Result;
                    return TextBasedEqualsOnlyOperation(
                        issueValue: issueTeam.TeamId,
                        expressionValue: expressionTeam.TeamId,
                        @operator);
                }

                default:
                    // Reached for any content type not listed, including Unknown from a null
                    // template. Only non-empty field values with an operator other than IsEmpty or
                    // IsNotEmpty get this far.
                    throw new UnspportedExpressionOperationException();
            }
        }

        /// <summary>
        /// Compare issue text field value with expression text value based on the expression operator.
        /// Supports <seealso cref="IssueDataExpressionOperator.Contains"/>, <seealso cref="IssueDataExpressionOperator.Equals"/>.
        /// </summary>
        /// <exception cref="UnspportedExpressionOperationException">Thrown if the expression operator is not supported.</exception>
        private static bool TextBasedOperation(
            string issueValue,
            string expressionValue,
            IssueDataExpressionOperator @operator
        )
        {
            switch (@operator)
            {
                case IssueDataExpressionOperator.Contains:
                    // string.Contains performs an ordinal, case-sensitive search, so 'Pump' does
                    // not match 'pump', and an empty expression value matches any text.
                    return issueValue.Contains(expressionValue);
                case IssueDataExpressionOperator.Equals:
                    // Ordinal, case-sensitive equality of the raw strings.
                    return issueValue == expressionValue;

                default:
                    throw new UnspportedExpressionOperationException();
            }
        }

        /// <summary>
        /// Same as <see cref="TextBasedOperation"/>, but only supports <seealso cref="IssueDataExpressionOperator.Equals"/>.
        /// </summary>
        /// <exception cref="UnspportedExpressionOperationException">Thrown if the expression operator is not supported.</exception>
        private static bool TextBasedEqualsOnlyOperation(
            string issueValue,
            string expressionValue,
            IssueDataExpressionOperator @operator
        )
        {
            switch (@operator)
            {
                case IssueDataExpressionOperator.Equals:
                    // Ordinal, case-sensitive comparison; two null identifiers compare equal under
                    // ==.
                    return issueValue == expressionValue;

                default:
                    throw new UnspportedExpressionOperationException();
            }
        }

        /// <summary>
        /// Compare issue field value with expression value based on expression operator.
        /// </summary>
        /// <exception cref="UnspportedExpressionOperationException">Thrown if the expression operator is not supported.</exception>
        private static bool ComparableTypeOperation<TValue>(
             TValue issueValue,
             TValue expressionValue,
             IssueDataExpressionOperator @operator
        )
        where TValue : IComparable
        {
            // Only the sign of CompareTo matters. Equals means CompareTo returns 0, so decimal
            // '1.0' and '1.00' match even though their strings differ.
            switch (@operator)
            {
                /* ComparableTypeOperation */
                case IssueDataExpressionOperator.IsLessThan:
                    // For example, issue 3, expression 5 and IsLessThan: 3 compared to 5 is
                    // negative, so the result is true; under IsGreaterThanOrEquals the same pair
                    // gives false.
                    return issueValue.CompareTo(expressionValue) < 0;
                case IssueDataExpressionOperator.IsLessThanOrEquals:
                    return issueValue.CompareTo(expressionValue) <= 0;
                case IssueDataExpressionOperator.Equals:
                    return issueValue.CompareTo(expressionValue) == 0;
                case IssueDataExpressionOperator.IsGreaterThanOrEquals:
                    return issueValue.CompareTo(expressionValue) >= 0;
                case IssueDataExpressionOperator.IsGreaterThan:
                    return issueValue.CompareTo(expressionValue) > 0;

                default:
                    // Contains ends here for numbers and dates; IsEmpty and IsNotEmpty never
                    // arrive because ExpressionOperation returns for them earlier.
                    throw new UnspportedExpressionOperationException();
            }
        }

        /// <summary>
        /// Both exceptions are private nested types with no message, so code outside this class can
        /// catch them only as Exception.
        /// </summary>
        private class UnspportedExpressionOperationException : Exception
        {
            public UnspportedExpressionOperationException() : base() { }
        }
        /// <summary>
        /// Raised when a reached condition lacks its value or metadata string.
        /// </summary>
        private class NullExpressionValueOrMetaException : Exception
        {
            public NullExpressionValueOrMetaException() : base() { }
        }
    }
}

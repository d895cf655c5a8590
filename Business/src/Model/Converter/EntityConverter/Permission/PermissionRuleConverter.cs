/*
 * Flattens rule lists grouped by team into one list of business permission rules. The resource
 * type of each rule is found through _resourceTypeConverter, and the rule is sent to the typed
 * converter for forms, issues, processes, drawings or locations together with its team. A rule
 * with any other resource type is logged as a warning and left out. An exception while resolving
 * or converting one rule is logged, and only that rule is dropped, so the rest of the batch still
 * converts.
 */
using System;
using System.Collections.Generic;
using Business.Contract.Model.Drawing;
using Business.Contract.Model.Form;
using Business.Contract.Model.Issue;
using Business.Contract.Model.Location;
using Business.Contract.Model.Permission;
using Business.Contract.Model.Permission.Drawing;
using Business.Contract.Model.Permission.Form;
using Business.Contract.Model.Permission.Issue;
using Business.Contract.Model.Permission.Location;
using Business.Contract.Model.Permission.Process;
using Business.Contract.Model.Process;
using Common.Contract.Converter;
using Common.Contract.Logger;
using Common.Extension;
using Data.RestApi.Contract.Service.Permission;
using IPermissionRule = Business.Contract.Model.Permission.IPermissionRule;

namespace Business.Model.Converter.EntityConverter.Permission
{
    internal class PermissionRuleConverter : IPermissionRuleConverter
    {

        private readonly ILogger _logger;
        /// <summary>
        /// Maps a rule's Resource string to the contract interface type that picks the typed
        /// converter below.
        /// </summary>
        private readonly IConverter<string, Type> _resourceTypeConverter;
        /// <summary>
        /// There is one typed converter per supported resource, and each is called with the rule's
        /// team.
        /// </summary>
        private readonly IPermissionRuleConverter<IFormPermissionRule> _formPermissionRuleConverter;
        private readonly IPermissionRuleConverter<IIssuePermissionRule> _issuePermissionRuleConverter;
        private readonly IPermissionRuleConverter<IProcessPermissionRule> _processPermissionRuleConverter;
        private readonly IPermissionRuleConverter<IDrawingPermissionRule> _drawingPermissionRuleConverter;
        private readonly IPermissionRuleConverter<ILocationPermissionRule> _locationPermissionRuleConverter;

        public PermissionRuleConverter(ILogger logger, IConverter<string, Type> resourceTypeConverter, IPermissionRuleConverter<IFormPermissionRule> formPermissionRuleConverter, IPermissionRuleConverter<IIssuePermissionRule> issuePermissionRuleConverter, IPermissionRuleConverter<IProcessPermissionRule> processPermissionRuleConverter, IPermissionRuleConverter<IDrawingPermissionRule> drawingPermissionRuleConverter, IPermissionRuleConverter<ILocationPermissionRule> locationPermissionRuleConverter)
        {
            logger.AssertNotNull(nameof(logger));
            resourceTypeConverter.AssertNotNull(nameof(resourceTypeConverter));
            formPermissionRuleConverter.AssertNotNull(nameof(formPermissionRuleConverter));
            issuePermissionRuleConverter.AssertNotNull(nameof(issuePermissionRuleConverter));
            processPermissionRuleConverter.AssertNotNull(nameof(processPermissionRuleConverter));
            drawingPermissionRuleConverter.AssertNotNull(nameof(drawingPermissionRuleConverter));
            locationPermissionRuleConverter.AssertNotNull(nameof(locationPermissionRuleConverter));

            _logger = logger;
            _resourceTypeConverter = resourceTypeConverter;
            _formPermissionRuleConverter = formPermissionRuleConverter;
            _issuePermissionRuleConverter = issuePermissionRuleConverter;
            _processPermissionRuleConverter = processPermissionRuleConverter;
            _drawingPermissionRuleConverter = drawingPermissionRuleConverter;
            _locationPermissionRuleConverter = locationPermissionRuleConverter;
        }

        /// <summary>
        /// Results follow the dictionary's enumeration order, then each team's list order. An empty
        /// dictionary, or teams with empty lists, give an empty list.
        /// </summary>
        public IEnumerable<IPermissionRule> ConvertDataPermissionRules(IDictionary<Data.RestApi.Contract.Service.Permission.ITeam, IEnumerable<Data.RestApi.Contract.Service.Permission.IPermissionRule>> dataPermissionRules)
        {
            // Rules are gathered eagerly into a list, so the returned sequence is already built
            // and its conversions have all run.
            var rules = new List<IPermissionRule>();

            foreach (var pair in dataPermissionRules)
            {
                var team = pair.Key;
                foreach (var dataRule in pair.Value)
                {
                    // The try sits inside the inner loop, so a failure affects only the current
                    // rule and the loop moves on to the next one.
                    try
                    {
                        // This call is inside the try, so an unrecognised resource string that
                        // makes Convert throw is logged as a parse failure rather than stopping
                        // the loop.
                        var resourceType = _resourceTypeConverter.Convert(dataRule.Resource);

                        // Dispatch tests exact Type equality with each interface in turn. A type
                        // that implements one of these interfaces but is not the interface itself
                        // falls through to the warning branch, and so does any type other than the
                        // five listed.
                        if (resourceType == typeof(IForm)) rules.Add(_formPermissionRuleConverter.ConvertDataPermissionRule(team, dataRule));
                        else if (resourceType == typeof(IIssue)) rules.Add(_issuePermissionRuleConverter.ConvertDataPermissionRule(team, dataRule));
                        else if (resourceType == typeof(IProcess)) rules.Add(_processPermissionRuleConverter.ConvertDataPermissionRule(team, dataRule));
                        else if (resourceType == typeof(IDrawing)) rules.Add(_drawingPermissionRuleConverter.ConvertDataPermissionRule(team, dataRule));
                        else if (resourceType == typeof(ILocation)) rules.Add(_locationPermissionRuleConverter.ConvertDataPermissionRule(team, dataRule));
                        else _logger.Warn($"Rule with id [{dataRule.Id}] for resource type [{resourceType}] has been ignored as not supported by the app");
                    }
                    catch (Exception e)
                    {
                        // Two entries are logged: a message naming the rule id, then the exception
                        // itself with its details.
                        _logger.Error($"Rule with id [{dataRule.Id}] has been ignored as it couldn't be parsed");
                        _logger.Error(e);
                    }
                }
            }

            // The return type is the base interface, so callers that need a resource-specific rule
            // must cast.
            return rules;
        }

    }
}

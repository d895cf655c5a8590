/*
 * Sorts a flat batch of permission rules by kind and pushes each kind's list to its own reactive
 * subject, so subscribers for drawing, form, issue, process and location rules each receive a
 * complete replacement set. The constructor stores the injected subjects, and
 * ReloadPermissionsAsync does the sorting and publishing on a thread-pool thread, timed through
 * the logger. Rules that match none of the five kinds are logged and dropped rather than
 * published.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Business.Contract.Model.Permission;
using Business.Contract.Model.Permission.Drawing;
using Business.Contract.Model.Permission.Form;
using Business.Contract.Model.Permission.Issue;
using Business.Contract.Model.Permission.Location;
using Business.Contract.Model.Permission.Process;
using Common.Contract.Logger;
using Common.Extension;
using JetBrains.Annotations;
using System.Reactive.Subjects;

namespace Business.Service.Permission
{
    public class PermissionReloader : IPermissionReloader
    {
        private readonly ILogger              _logger;
        /// <summary>
        /// Each subject receives one whole list per reload, not individual rules, so an observer
        /// sees the full current set of its kind in every notification.
        /// </summary>
        private readonly ISubject<IEnumerable<IDrawingPermissionRule>>  _drawingPermissionRulesSubject;
        private readonly ISubject<IEnumerable<IFormPermissionRule>>     _formPermissionRulesSubject;
        private readonly ISubject<IEnumerable<IIssuePermissionRule>>    _issuePermissionRulesSubject;
        private readonly ISubject<IEnumerable<IProcessPermissionRule>>  _processPermissionRulesSubject;
        private readonly ISubject<IEnumerable<ILocationPermissionRule>> _locationPermissionRulesSubject;

        public PermissionReloader(
            [NotNull] ILogger logger,
            [NotNull] ISubject<IEnumerable<IDrawingPermissionRule>>  drawingPermissionRulesSubject,
            [NotNull] ISubject<IEnumerable<IFormPermissionRule>>     formPermissionRulesSubject,
            [NotNull] ISubject<IEnumerable<IIssuePermissionRule>>    issuePermissionRulesSubject,
            [NotNull] ISubject<IEnumerable<IProcessPermissionRule>>  processPermissionRulesSubject,
            [NotNull] ISubject<IEnumerable<ILocationPermissionRule>> locationPermissionRulesSubject
        )
        {
            // Every dependency is checked before any field is assigned, so a partly built reloader
            // is never stored.
            logger.AssertNotNull(nameof(logger));
            drawingPermissionRulesSubject.AssertNotNull(nameof(drawingPermissionRulesSubject));
            formPermissionRulesSubject.AssertNotNull(nameof(formPermissionRulesSubject));
            issuePermissionRulesSubject.AssertNotNull(nameof(issuePermissionRulesSubject));
            processPermissionRulesSubject.AssertNotNull(nameof(processPermissionRulesSubject));
            locationPermissionRulesSubject.AssertNotNull(nameof(locationPermissionRulesSubject));

            _logger       = logger;
            _drawingPermissionRulesSubject  = drawingPermissionRulesSubject;
            _formPermissionRulesSubject     = formPermissionRulesSubject;
            _issuePermissionRulesSubject    = issuePermissionRulesSubject;
            _processPermissionRulesSubject  = processPermissionRulesSubject;
            _locationPermissionRulesSubject = locationPermissionRulesSubject;
        }

        /// <summary>
        /// The returned task completes only after all five subjects have been notified, and
        /// observers run on the pool thread, not on the caller's thread; an exception while
        /// enumerating rules faults the task instead of throwing at the call site.
        /// </summary>
        public Task ReloadPermissionsAsync(IEnumerable<IPermissionRule> rules) => Task.Run(() =>
        {
            using (_logger.Time("Reload permissions"))
            {
                // New lists are made on every call, so lists published by an earlier reload are
                // never changed by a later one.
                var drawingPermissionRules  = new List<IDrawingPermissionRule>();
                var formPermissionRules     = new List<IFormPermissionRule>();
                var issuePermissionRules    = new List<IIssuePermissionRule>();
                var processPermissionRules  = new List<IProcessPermissionRule>();
                var locationPermissionRules = new List<ILocationPermissionRule>();

                foreach (var permissionRule in rules)
                {
                    // Cases are tried in order, so a rule implementing more than one kind goes
                    // only to the first match; a rule that is both a drawing and a form rule lands
                    // in the drawing list alone.
                    switch (permissionRule)
                    {
                        case IDrawingPermissionRule rule:
                            drawingPermissionRules.Add(rule);
                            break;
                        case IFormPermissionRule rule:
                            formPermissionRules.Add(rule);
                            break;
                        case IIssuePermissionRule rule:
                            issuePermissionRules.Add(rule);
                            break;
                        case IProcessPermissionRule rule:
                            processPermissionRules.Add(rule);
                            break;
                        case ILocationPermissionRule rule:
                            locationPermissionRules.Add(rule);
                            break;
                        // An unmatched rule reaches no subject; its id, runtime type name and
                        // resource type name are logged so it can be traced.
                        default:
                            _logger.Warn($"Cannot reload permissions [{permissionRule.Id}] for type [{permissionRule.GetType().Name}] on resource [{permissionRule.ResourceType.Name}]");
                            break;
                    }
                }

                // All five lists are published even when empty, so a kind with no rules in this
                // batch clears whatever its subscribers held from the previous reload.
                _drawingPermissionRulesSubject.OnNext(drawingPermissionRules);
                _formPermissionRulesSubject.OnNext(formPermissionRules);
                _issuePermissionRulesSubject.OnNext(issuePermissionRules);
                _processPermissionRulesSubject.OnNext(processPermissionRules);
                _locationPermissionRulesSubject.OnNext(locationPermissionRules);
            }
        });
    }
}

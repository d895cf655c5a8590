/*
 * Polls the current project for inconsistencies while a user is logged in and a project is open,
 * and logs each outcome. Changed findings also go to the error tracker. Init pairs the logged-in
 * user with the current project. Whenever either changes, the old polling timer is dropped and a
 * new one starts at the configured probing interval; if either is null, polling stops. Each tick
 * asks the consistency service for inconsistencies. A non-empty result is reported only when its
 * count differs from the last count reported for that user and project, tracked in a shared
 * dictionary.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using Business.Contract.Model.Project;
using Business.Contract.Model.User;
using Business.Contract.Service.Project.Consistency;
using Common.Contract.Logger;
using Common.Extension;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.Initializer;
using Presentation.Contract.Manager;
using Presentation.Contract.Provider;
using Presentation.Extension.Entity.Project;
using Presentation.Extension.Entity.Project.Consistency;
using Presentation.Extension.Entity.User;
using ReactiveUI;

namespace Presentation.Implementation.Presentation.Initializer
{
    public class ProjectConsistencyCheckerLoggingAppInitializer : IAppInitializer
    {
        private readonly ILogger _logger;
        private readonly IConstantProvider _constantProvider;
        private readonly IUserManager _userManager;
        private readonly IProjectManager _projectManager;
        private readonly IProjectConsistencyService _projectConsistencyService;
        private readonly IErrorTracker _errorTracker;
        /// <summary>
        /// Maps a user-project key from GetKey to the inconsistency count last sent to the error
        /// tracker, so identical counts are not reported twice.
        /// </summary>
        private readonly IDictionary<string, int> _reportedInconsistencyCount;

        public ProjectConsistencyCheckerLoggingAppInitializer(ILogger logger, IConstantProvider constantProvider, IUserManager userManager, IProjectManager projectManager, IProjectConsistencyService projectConsistencyService, IErrorTracker errorTracker)
        {
            logger.AssertNotNull(nameof(logger));
            constantProvider.AssertNotNull(nameof(constantProvider));
            userManager.AssertNotNull(nameof(userManager));
            projectManager.AssertNotNull(nameof(projectManager));
            projectConsistencyService.AssertNotNull(nameof(projectConsistencyService));
            errorTracker.AssertNotNull(nameof(errorTracker));

            _logger = logger;
            _constantProvider = constantProvider;
            _userManager = userManager;
            _projectManager = projectManager;
            _projectConsistencyService = projectConsistencyService;
            _errorTracker = errorTracker;

            _reportedInconsistencyCount = new Dictionary<string, int>();
        }

        public IDisposable Init()
        {
            // The returned subscription owns the whole pipeline, and disposing it stops probing.
            // CombineLatest emits once both properties have produced a value and again on every
            // change of either.
            return _userManager.WhenAnyValue(m => m.LoggedInUser).CombineLatest(_projectManager.WhenAnyValue(m => m.CurrentProject), (u, p) => (User: u, Project: p))
                               .Select(x =>
                               {
                                   if (x.User == null || x.Project == null)
                                   {
                                       // An inner sequence that never emits makes Switch drop the
                                       // previous timer, so probing pauses until both values are
                                       // present.
                                       return Observable.Never<(IUser User, IProject Project)>();
                                   }

                                   // Interval waits one full interval before its first tick, so no
                                   // check runs immediately after the user or project changes.
                                   return Observable.Interval(_constantProvider.ProjectConsistencyProbingInterval)
                                                    .Select(_ => x);
                               })
                               .Switch()
                               .Subscribe(async x =>
                               {
                                   IUser user = x.User;
                                   IProject project = x.Project;

                                   // Rechecks the pair before calling the service with it.
                                   if (user == null || project == null)
                                   {
                                       return;
                                   }

                                   IReadOnlyList<IInconsistency> consistencies;
                                   try
                                   {
                                       consistencies = await _projectConsistencyService.CollectProjectInconsitenciesAsync(user, project);
                                   }
                                   catch (Exception e)
                                   {
                                       _logger.Warn($"Project consistency check failed for user {user.ToLogString()} and project {project.ToLogString()}: {e}");

                                       return;
                                   }

                                   // An empty result does not clear the stored count. If counts go
                                   // 3, then 0, then 3 again, the second 3 is not reported.
                                   if (!consistencies.Any())
                                   {
                                       _logger.Trace($"No inconsistency detected for user {user.ToLogString()} and project {project.ToLogString()}");

                                       return;
                                   }

                                   string key = GetKey(user, project);

                                   // Only the number is compared, not the content. With 2 stored,
                                   // a new set of 2 different inconsistencies is skipped, while 3
                                   // is reported and stored.
                                   if (_reportedInconsistencyCount.TryGetValue(key, out int lastReportedCount) && consistencies.Count == lastReportedCount)
                                   {
                                       return;
                                   }

                                   string message = consistencies.ToLogString(user, project);

                                   _logger.Warn(message);

                                   // Each inconsistency maps to one of two singleton tags, and
                                   // Distinct leaves at most two, so a mixed result carries both.
                                   var errorTags = consistencies.Select(i => i is IMissingLocalResourceInconsistency ? (IErrorTag)MissingLocalResourceProjectInconsistencyErrorTag.Instance : ProjectInconsistencyErrorTag.Instance).Distinct().ToArray();
                                   _errorTracker.TrackError(new ProjectInconsistencyException(message), errorTags);

                                   // Remove before Add replaces any existing entry, because
                                   // Dictionary.Add throws when the key is already present.
                                   _reportedInconsistencyCount.Remove(key);
                                   _reportedInconsistencyCount.Add(key, consistencies.Count);
                               });
        }

        /// <summary>
        /// Joins the user and project ids with a hyphen. A null user or project leaves its side of
        /// the key empty.
        /// </summary>
        private static string GetKey(IUser user, IProject project)
        {
            return $"{user?.Id}-{project?.Id}";
        }

        /// <summary>
        /// Carries the logged inconsistency message to the error tracker as an exception object; it
        /// is created but never thrown here.
        /// </summary>
        private class ProjectInconsistencyException : Exception
        {
            public ProjectInconsistencyException(string message) : base(message)
            {
            }
        }

        /// <summary>
        /// Tag attached to reports of general project inconsistencies; the private constructor
        /// limits it to the shared Instance.
        /// </summary>
        private class ProjectInconsistencyErrorTag : IErrorTag
        {
            private ProjectInconsistencyErrorTag()
            {
            }

            private static ProjectInconsistencyErrorTag _instance;
            /// <summary>
            /// Created on first access and reused for every later report.
            /// </summary>
            public static ProjectInconsistencyErrorTag Instance => _instance ??= new ProjectInconsistencyErrorTag();
            public string String => "ProjectInconsistency";
        }

        /// <summary>
        /// Tag used when an inconsistency is an IMissingLocalResourceInconsistency, shared through
        /// Instance like the general tag.
        /// </summary>
        private class MissingLocalResourceProjectInconsistencyErrorTag : IErrorTag
        {
            private MissingLocalResourceProjectInconsistencyErrorTag()
            {
            }

            private static MissingLocalResourceProjectInconsistencyErrorTag _instance;
            public static MissingLocalResourceProjectInconsistencyErrorTag Instance => _instance ??= new MissingLocalResourceProjectInconsistencyErrorTag();
            public string String => "MissingLocalResourceProjectInconsistency";
        }
    }
}

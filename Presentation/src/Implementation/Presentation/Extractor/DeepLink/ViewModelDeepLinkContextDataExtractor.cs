using System;
using System.Collections.Generic;
using System.Linq;
using Business.Contract.Model.Project;
using Common.Extension;
using EntitySynchronizer.Contract.Entity;
using Presentation.Contract.Context;
using Presentation.Contract.Extractor;
using Presentation.Contract.Manager;
using Presentation.Contract.Service.DeepLink.Context;
using Presentation.ViewModel.Finder;
using Presentation.ViewModel.FormViewer;
using Presentation.ViewModel.Issue.Detail;
using Presentation.ViewModel.PlanViewer;
using Presentation.ViewModel.Process.Detail;
using Presentation.ViewModel.Project.LaunchPad;
using static Presentation.ViewModel.Finder.FinderOptions;

namespace Presentation.Implementation.Presentation.Extractor.DeepLink
{
    /// <summary>
    /// Maps the view model of the screen currently shown to a deep link context that carries the
    /// current project plus the item or subcategory that screen displays.
    /// </summary>
    public class ViewModelDeepLinkContextDataExtractor : IDataExtractor<global::ApplicationService.Contract.Navigation.INavigableViewModel, IDeepLinkContext>
    {
        private readonly IProjectManager _projectManager;

        public ViewModelDeepLinkContextDataExtractor(IProjectManager projectManager)
        {
            projectManager.AssertNotNull(nameof(projectManager));

            _projectManager = projectManager;
        }

        /// <summary>
        /// Indicates whether a context can be returned for the given view model.
        /// </summary>
        /// <param name="viewModel">The view model used as the basis for extracting a deep link context.</param>
        /// <returns>True is a context can be extracted for the given ViewModel; otherwise false.</returns>
        public bool CanExtract(global::ApplicationService.Contract.Navigation.INavigableViewModel viewModel)
        {
            return viewModel switch
            {
                ProjectLaunchPadViewModel _ => true,
                PlanViewerViewModel _ => true,
                IssueDetailViewModel _ => true,
                ProcessDetailViewModel _ => true,
                FormViewerViewModel _ => true,
                IssueFinderViewModel {Options: {Subcategory: { }}} => true,
                ProcessFinderViewModel {Options: {Subcategory: { }}} => true,
                _ => false
            };
        }

        /// <summary>
        /// Returns the extracted context for a given ViewModel.
        /// </summary>
        /// <param name="viewModel">The view model that will act as the source for context data.</param>
        /// <exception cref="Exception">Thrown when no context can be extracted for the type of the given ViewModel.</exception>
        /// <returns>The extracted deep link context reflecting the current state of the given ViewModel.</returns>
        public IDeepLinkContext Extract(global::ApplicationService.Contract.Navigation.INavigableViewModel viewModel)
        {
            // Read once so every context built below uses the same project; when no project is
            // loaded, ProjectCode and ProjectId are null rather than an error.
            IProject currentProject = _projectManager.CurrentProject;

            switch (viewModel)
            {
                case ProjectLaunchPadViewModel _:
                    {
                        return new ProjectDeepLinkContext
                        {
                            ProjectCode = currentProject?.Code,
                            ProjectId = currentProject?.Id
                        };
                    }
                case PlanViewerViewModel _:
                    {
                        // DrawingId is never set, so plan links carry only the project.
                        return new PlanViewerDeepLinkContext
                        {
                            ProjectCode = currentProject?.Code,
                            ProjectId = currentProject?.Id
                        };
                    }
                case IssueDetailViewModel issueDetailViewModel:
                    {
                        return new IssueDeepLinkContext
                        {
                            ProjectCode = currentProject?.Code,
                            ProjectId = currentProject?.Id,
                            IssueId = issueDetailViewModel.Context?.Issue?.Id
                        };
                    }
                case ProcessDetailViewModel processDetailViewModel:
                    {
                        return new ProcessDeepLinkContext
                        {
                            ProjectCode = currentProject?.Code,
                            ProjectId = currentProject?.Id,
                            ProcessId = processDetailViewModel.Context?.Process?.Id
                        };
                    }
                case FormViewerViewModel formViewerViewModel:
                    {
                        return new FormDeepLinkContext
                        {
                            ProjectCode = currentProject?.Code,
                            ProjectId = currentProject?.Id,
                            FormId = formViewerViewModel.Context?.Form?.Id
                        };
                    }
                // Matches only when the options carry a subcategory; a finder whose Options or
                // Subcategory is null falls through to the default case and throws; CanExtract
                // returns false for it.
                case IssueFinderViewModel {Options: {Subcategory: { }} options}:
                    {
                        return new ItemFinderDeepLinkContext
                        {
                            ProjectCode = currentProject?.Code,
                            ProjectId = currentProject?.Id,
                            SubcategoryId = options.Subcategory.Id
                        };
                    }
                // Same subcategory requirement as the issue finder; both finders produce the same
                // context type, so the link records only the subcategory and not which finder was
                // open.
                case ProcessFinderViewModel {Options: {Subcategory: { }} options}:
                    {
                        return new ItemFinderDeepLinkContext
                        {
                            ProjectCode = currentProject?.Code,
                            ProjectId = currentProject?.Id,
                            SubcategoryId = options.Subcategory.Id
                        };
                    }
                default:
                    // Reached for types CanExtract rejects and for finders with no subcategory; a
                    // null view model throws NullReferenceException here instead of this message.
                    throw new Exception("Incompatible type " + viewModel.GetType().Name);
            }
        }
        
        /// <summary>
        /// Returns a value indicating whether <paramref name="rawData"/> contains only properties that can be extracted.
        /// </summary>
        /// <param name="rawData">The view model used as the basie for extracting a deep link context.</param>
        /// <returns>True if the deep link instance is considered to be an exact match for the associated view model; otherwise, false.</returns>
        public bool IsPerfectMatch(global::ApplicationService.Contract.Navigation.INavigableViewModel rawData)
        {
            // Every extractable type is treated as an exact match, so adding a type to CanExtract
            // also makes it a perfect match.
            return CanExtract(rawData);
        }

        private abstract class BaseDeepLinkContext : IDeepLinkContext
        {
            /// <summary>
            /// No extra attributes are ever emitted; every context shares one empty sequence.
            /// </summary>
            public IEnumerable<IDeepLinkAttribute> Attributes { get; } = Enumerable.Empty<IDeepLinkAttribute>();
        }

        /// <summary>
        /// The item contexts below derive from this one so each of them also carries ProjectId and
        /// ProjectCode.
        /// </summary>
        private class ProjectDeepLinkContext : BaseDeepLinkContext, IProjectDeepLinkContext
        {
            public string ProjectId { get; set; }
            public string ProjectCode { get; set; }
        }

        private class PlanViewerDeepLinkContext : ProjectDeepLinkContext, IPlanViewerDeepLinkContext
        {
            public string DrawingId { get; set; }
        }

        private class IssueDeepLinkContext : ProjectDeepLinkContext, IIssueDeepLinkContext
        {
            public string IssueId { get; set; }
        }

        private class ProcessDeepLinkContext : ProjectDeepLinkContext, IProcessDeepLinkContext
        {
            public string ProcessId { get; set; }
        }
        
        private class FormDeepLinkContext : ProjectDeepLinkContext, IFormDeepLinkContext
        {
            public string FormId { get; set; }
        }
        
        private class ItemFinderDeepLinkContext : ProjectDeepLinkContext, IItemFinderDeepLinkContext
        {
            public string SubcategoryId { get; set; }
        }
    }
}

/*
 * Maps a deep link context interface to the restorer that handles it. The constructor takes one
 * factory delegate per restorer, checks each one with AssertNotNull and keeps it.
 * GetContextRestorer compares the requested type argument against six context interfaces and calls
 * the matching factory on every request, so no restorer is cached here. DeepLinkService asks for a
 * restorer only after it has confirmed that the context implements that interface.
 */
using System;
using Common.Extension;
using Presentation.Contract.Service.DeepLink.Context;

namespace Presentation.Implementation.Presentation.Service.DeepLink.ContextRestorer
{
    public class DeepLinkContextRestorerProvider : IDeepLinkContextRestorerProvider
    {
        /// <summary>
        /// Each field holds a factory that is invoked once per GetContextRestorer call for its
        /// type, so restorers are built on demand rather than at construction.
        /// </summary>
        private readonly Func<ProjectDeepLinkContextRestorer> _projectDeepLinkContextRestorerFactory;
        private readonly Func<PlanViewerDeepLinkContextRestorer> _planViewerDeepLinkContextRestorerFactory;
        private readonly Func<IssueDeepLinkContextRestorer> _issueDeepLinkContextRestorerFactory;
        private readonly Func<ProcessDeepLinkContextRestorer> _processDeepLinkContextRestorerFactory;
        private readonly Func<FormDeepLinkContextRestorer> _formDeepLinkContextRestorerFactory;
        private readonly Func<ItemFinderDeepLinkContextRestorer> _itemFinderDeepLinkContextRestorerFactory;

        public DeepLinkContextRestorerProvider(
            Func<ProjectDeepLinkContextRestorer> projectDeepLinkContextRestorerFactory,
            Func<PlanViewerDeepLinkContextRestorer> planViewerDeepLinkContextRestorerFactory,
            Func<IssueDeepLinkContextRestorer> issueDeepLinkContextRestorerFactory,
            Func<ProcessDeepLinkContextRestorer> processDeepLinkContextRestorerFactory,
            Func<FormDeepLinkContextRestorer> formDeepLinkContextRestorerFactory,
            Func<ItemFinderDeepLinkContextRestorer> itemFinderDeepLinkContextRestorerFactory)
        {
            projectDeepLinkContextRestorerFactory.AssertNotNull(nameof(projectDeepLinkContextRestorerFactory));
            planViewerDeepLinkContextRestorerFactory.AssertNotNull(nameof(planViewerDeepLinkContextRestorerFactory));
            issueDeepLinkContextRestorerFactory.AssertNotNull(nameof(issueDeepLinkContextRestorerFactory));
            processDeepLinkContextRestorerFactory.AssertNotNull(nameof(processDeepLinkContextRestorerFactory));
            formDeepLinkContextRestorerFactory.AssertNotNull(nameof(formDeepLinkContextRestorerFactory));
            itemFinderDeepLinkContextRestorerFactory.AssertNotNull(nameof(itemFinderDeepLinkContextRestorerFactory));

            _projectDeepLinkContextRestorerFactory = projectDeepLinkContextRestorerFactory;
            _planViewerDeepLinkContextRestorerFactory = planViewerDeepLinkContextRestorerFactory;
            _issueDeepLinkContextRestorerFactory = issueDeepLinkContextRestorerFactory;
            _processDeepLinkContextRestorerFactory = processDeepLinkContextRestorerFactory;
            _formDeepLinkContextRestorerFactory = formDeepLinkContextRestorerFactory;
            _itemFinderDeepLinkContextRestorerFactory = itemFinderDeepLinkContextRestorerFactory;
        }

        public IDeepLinkContextRestorer<TContext> GetContextRestorer<TContext>()
            where TContext : IDeepLinkContext
        {
            // Matching uses exact type equality, not assignability, so TContext must be one of the
            // six interfaces itself. Asking for a class that implements IIssueDeepLinkContext, for
            // example, matches none of the branches and reaches the exception.
            Type contextType = typeof(TContext);

            if (contextType == typeof(IProjectDeepLinkContext))
            {
                // The as cast yields null instead of throwing if the created restorer does not
                // implement IDeepLinkContextRestorer<TContext>. Each branch pairs an interface
                // with the restorer built for it; for example, FormDeepLinkContextRestorer's base
                // implements IDeepLinkContextRestorer<IFormDeepLinkContext>.
                return _projectDeepLinkContextRestorerFactory() as IDeepLinkContextRestorer<TContext>;
            }
            else if (contextType == typeof(IPlanViewerDeepLinkContext))
            {
                return _planViewerDeepLinkContextRestorerFactory() as IDeepLinkContextRestorer<TContext>;
            }
            else if (contextType == typeof(IIssueDeepLinkContext))
            {
                return _issueDeepLinkContextRestorerFactory() as IDeepLinkContextRestorer<TContext>;
            }
            else if (contextType == typeof(IProcessDeepLinkContext))
            {
                return _processDeepLinkContextRestorerFactory() as IDeepLinkContextRestorer<TContext>;
            }
            else if (contextType == typeof(IFormDeepLinkContext))
            {
                return _formDeepLinkContextRestorerFactory() as IDeepLinkContextRestorer<TContext>;
            }
            else if (contextType == typeof(IItemFinderDeepLinkContext))
            {
                return _itemFinderDeepLinkContextRestorerFactory() as IDeepLinkContextRestorer<TContext>;
            }
            else
            {
                // Any type outside the six reaches this line. The message ends with the
                // unqualified Name of the type, without its namespace.
                throw new Exception($"No context restorer registered for context type {contextType.Name}");
            }
        }
    }
}

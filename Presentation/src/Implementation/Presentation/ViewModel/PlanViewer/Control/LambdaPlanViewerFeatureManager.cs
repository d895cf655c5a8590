/*
 * Adapts a function into a feature manager: whether a plan viewer feature is enabled is decided
 * entirely by the function passed to the constructor, which is called again on every query.
 */
using Common.Extension;
using Presentation.ViewModel.PlanViewer.Control;
using System;

namespace Presentation.Implementation.Presentation.ViewModel.PlanViewer.Control
{
    public class LambdaPlanViewerFeatureManager : IPlanViewerFeatureManager
    {
        private readonly Func<PlanViewFeature, bool> _lambda;

        public LambdaPlanViewerFeatureManager(Func<PlanViewFeature, bool> lambda)
        {
            lambda.AssertNotNull(nameof(lambda));
            _lambda = lambda;
        }

        public bool IsFeatureEnabled(PlanViewFeature planViewFeature)
        {
            return _lambda.Invoke(planViewFeature);
        }
    }
}

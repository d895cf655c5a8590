/*
 * Routes a NavigationInfo to the matching NavigateTo overload of the plan viewer service by
 * checking which entities it carries, from drawing down to issue or process.
 */
using System;
using Presentation.Contract.Service.PlanViewer;

namespace Presentation.Extension.Service.PlanViewer
{
	public static class PlanViewerNavigationServiceExtensions
	{
		/// <summary>
		/// Provides an utility method to navigate to a specified target.
		/// </summary>
		/// <param name="planViewerNavigationService">Instance of an IPlanViewerNavigationService</param>
		/// <param name="navigationInfo">The target to navigate to. May be null in which case no navigation is performed</param>
		public static void NavigateTo(this IPlanViewerNavigationService planViewerNavigationService, NavigationInfo? navigationInfo = null)
		{
			if (navigationInfo == null)
			{
				return;
			}

			var processNavigationInfo = navigationInfo.Value;

			// Every route needs a drawing, so a missing one throws before any navigation.
			if (processNavigationInfo.Drawing == null)
			{
				throw new Exception("A drawing needs to be specified");
			}

			// Without a location only the drawing is shown, and Issue, Process and Action are
			// ignored even if set.
			if (processNavigationInfo.Location == null)
			{
				planViewerNavigationService.NavigateTo(processNavigationInfo.Drawing);
				return;
			}

			if (processNavigationInfo.Issue == null && processNavigationInfo.Process == null)
			{
				planViewerNavigationService.NavigateTo(processNavigationInfo.Drawing, processNavigationInfo.Location, processNavigationInfo.Action);
				return;
			}

			// Reached only when a location and at least one of issue or process are set.
			if (processNavigationInfo.Issue != null && processNavigationInfo.Process != null)
			{
				throw new Exception("Cannot navigate to an issue and a process at the same time");
			}

			// With the both-set case ruled out, exactly one of these two calls runs.
			if (processNavigationInfo.Issue != null)
			{
				planViewerNavigationService.NavigateTo(processNavigationInfo.Drawing, processNavigationInfo.Location, processNavigationInfo.Issue, processNavigationInfo.Action);
			}

			if (processNavigationInfo.Process != null)
			{
				planViewerNavigationService.NavigateTo(processNavigationInfo.Drawing, processNavigationInfo.Location, processNavigationInfo.Process, processNavigationInfo.Action);
			}
		}
	}
}

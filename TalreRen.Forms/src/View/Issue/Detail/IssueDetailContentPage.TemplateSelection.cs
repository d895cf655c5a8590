/*
 * Pairs a given control template with a true flag, in a static helper nested privately in the
 * issue detail page class.
 */
using System.Reactive.Subjects;
using System.Reactive.Linq;
using System.Reactive.Disposables;
using Autofac;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.CommunityToolkit.UI.Views.Options;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;
using TalreRen.Forms.View.Base;
using Presentation.ViewModel.Issue.Detail;

namespace TalreRen.Forms.View.Issue.Detail
{
	public partial class IssueDetailContentPage : BaseWithBannerContentPage<IssueDetailViewModel>
	{
		private sealed partial class TemplateSelection
		{
			private static (ControlTemplate, bool) SelectTemplate(ControlTemplate template)
			{
				// The template comes back unchanged, null included, and the flag is true on every
				// call.
				return (template, true);
			}
		}
	}
}

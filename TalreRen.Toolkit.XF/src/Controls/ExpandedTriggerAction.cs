/*
 * Scrolls the linked ExpandableCollectionView's ScrollView, with animation, until the Expander
 * that fired the trigger is visible.
 */
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Essentials;
using Xamarin.Forms;
namespace TalreRen.Toolkit.XF.Controls
{
	public class ExpandedTriggerAction : TriggerAction<VisualElement>
	{
		public ExpandableCollectionView ExpandableCollectionView { get; set; }

		protected override void Invoke(VisualElement sender)
		{
			// Senders that are not an Expander, and an unset view, are ignored.
			if (sender is not Expander expand || ExpandableCollectionView == null)
				return;

			try
			{
				ExpandableCollectionView.ScrollView.ScrollToAsync(expand, ScrollToPosition.MakeVisible, true);
			}
			catch { }
		}
	}
}

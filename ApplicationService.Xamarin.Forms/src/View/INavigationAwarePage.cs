/*
 * Callbacks a page can implement to learn of changes to its navigation stack.
 */
namespace ApplicationService.Xamarin.Forms.View
{
	public interface INavigationAwarePage
	{
		void OnWillBeAddedToNavigationStack();
		void OnAddedToNavigationStack();
		void OnNavigatedFrom();
		void OnRemovedFromNavigationStack();
	}
}

using Xamarin.Forms;

namespace TalreRen.Toolkit.XF.Behaviors
{
	/// <summary>
	/// Listens for event <see cref="ListView.ItemTapped"/>, sets its binding context to <see cref="ItemTappedEventArgs.Item"/> and executes <see cref="EventToItemCommandBehavior.ItemCommand"/> while passing <see cref="EventToItemCommandBehavior.CommandParameter"/>.
	/// </summary>
	public class ItemTappedToItemCommandBehavior : EventToItemCommandBehavior
	{
		public ItemTappedToItemCommandBehavior()
			: base(nameof(ListView.ItemTapped))
		{
		}

		/// <summary>
		/// Args that are not ItemTappedEventArgs yield a null context.
		/// </summary>
		protected override object ExtractContextFromEventArgs(object eventArgs) => (eventArgs as ItemTappedEventArgs)?.Item;
	}
}

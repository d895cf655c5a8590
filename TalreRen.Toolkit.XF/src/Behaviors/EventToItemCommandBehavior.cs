/*
 * Connects a named event of the attached view to an ItemCommand. On attach, the event is looked up
 * by reflection on the view's runtime type, and OnTriggerHandled is bound to it as a delegate of
 * that event's handler type. When the event fires, a derived class pulls the item out of the event
 * arguments. The item becomes this behavior's BindingContext, and then ItemCommand runs with
 * CommandParameter. Detaching removes the handler.
 */
using System;
using System.Reflection;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace TalreRen.Toolkit.XF.Behaviors
{
	public abstract class EventToItemCommandBehavior : BaseBehavior<VisualElement>
	{
		public static readonly BindableProperty ItemCommandProperty =
			BindableProperty.Create(nameof(ItemCommand), typeof(ICommand), typeof(EventToItemCommandBehavior));

		public static readonly BindableProperty CommandParameterProperty =
			BindableProperty.Create(nameof(CommandParameter), typeof(object), typeof(EventToItemCommandBehavior));

		private readonly string _eventName;
		/// <summary>
		/// Resolved once per instance. Its two object parameters let it bind, through delegate
		/// parameter contravariance, to handler types such as (object, ItemTappedEventArgs).
		/// </summary>
		private readonly MethodInfo _eventHandlerMethodInfo = typeof(EventToItemCommandBehavior).GetTypeInfo().GetDeclaredMethod(nameof(OnTriggerHandled));
		private Delegate _eventHandler;
		private EventInfo _eventInfo;

		protected EventToItemCommandBehavior(string eventName) => _eventName = eventName;

		public ICommand ItemCommand
		{
			get => (ICommand) GetValue(ItemCommandProperty);
			set => SetValue(ItemCommandProperty, value);
		}

		public object CommandParameter
		{
			get => GetValue(CommandParameterProperty);
			set => SetValue(CommandParameterProperty, value);
		}

		protected override void OnAttachedTo(VisualElement bindable)
		{
			base.OnAttachedTo(bindable);
			RegisterEvent();
		}

		protected override void OnDetachingFrom(VisualElement bindable)
		{
			// Unregisters before calling the base, the reverse of the order used in OnAttachedTo.
			UnregisterEvent();
			base.OnDetachingFrom(bindable);
		}

		private void RegisterEvent()
		{
			// Removes any earlier registration first, so a second call never leaves two handlers
			// on the view.
			UnregisterEvent();

			// Throws when the runtime type has no event of that name, for example ItemTapped on a
			// view that is not a ListView.
			_eventInfo = View.GetType().GetRuntimeEvent(_eventName) ??
			             throw new ArgumentException("EventToItemCommandBehavior: Couldn't resolve the event.", _eventName);

			if (_eventHandlerMethodInfo is null)
			{
				throw new NullReferenceException("_eventHandlerMethodInfo is null, maybe it's a linker issue, please open a bug here: https://github.com/xamarin/XamarinCommunityToolkit/issues/");
			}
			// Bound to this instance, so the handler reads this behavior's own ItemCommand and
			// CommandParameter.
			_eventHandler = _eventHandlerMethodInfo
								.CreateDelegate( _eventInfo.EventHandlerType, this)
								?? throw new ArgumentException("EventToItemCommandBehavior: Couldn't create event handler.", nameof(_eventName));

			_eventInfo.AddEventHandler(View, _eventHandler);
		}

		private void UnregisterEvent()
		{
			if (_eventInfo != null && _eventHandler != null)
			{
				_eventInfo.RemoveEventHandler(View, _eventHandler);
			}

			_eventInfo = null;
			_eventHandler = null;
		}

		[Preserve(Conditional = true)]
		protected virtual void OnTriggerHandled(object sender = null, object eventArgs = null)
		{
			// The parameter and ItemCommand are read after this assignment, so a CommandParameter or
			// command bound through the item's context resolves against the tapped item.
			BindingContext = ExtractContextFromEventArgs(eventArgs);
			var parameter = CommandParameter;
			var cmd = ItemCommand;

			// A null command, or CanExecute returning false, makes the event a no-op.
			if (cmd != null)
			{
				if (cmd.CanExecute(parameter))
				{
					cmd.Execute(parameter);
				}
			}
		}

		/// <summary>
		/// Returning null, for example when the arguments are of another type, sets BindingContext
		/// to null before the command runs.
		/// </summary>
		protected abstract object ExtractContextFromEventArgs(object eventArgs);
	}
}

/*
 * Runs a list of actions one after another each time the configured trigger fires. It subscribes
 * to the trigger on attach and unsubscribes on detach.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Internals;



namespace TalreRen.Toolkit.XF.Behaviors;

[Xamarin.Forms.ContentProperty(nameof(Actions))]
public class ActionBehavior : BaseBehavior<VisualElement>
{
    IList<IBehaviorAction> _actions = new List<IBehaviorAction>();
    
    public IBehaviorTrigger Trigger { get; set; }
    public IList<IBehaviorAction> Actions => _actions;
    
    protected override void OnAttachedTo(VisualElement view)
    {
        base.OnAttachedTo(view);

        // Trigger is read only here, so a trigger assigned after attaching is not subscribed until
        // the next attach.
        if (Trigger == null)
            return;

        Trigger.Triggered += OnTriggered;
    }

    protected override void OnDetachingFrom(VisualElement view)
    {
        base.OnDetachingFrom(view);

        if (Trigger == null)
            return;

        Trigger.Triggered -= OnTriggered;
    }

    async void OnTriggered(object sender, EventArgs eventArgs)
    {
        if (Actions == null)
            return;

        // Each action is awaited before the next one starts, and the bool each returns is ignored.
        foreach (var action in Actions)
            await action.ExecuteAsync(sender, View);
    }
}

/*
 * Contract for an awaitable action, given the trigger sender and the attached element.
 */
using System.Threading.Tasks;

using Xamarin.Forms;

namespace TalreRen.Toolkit.XF.Behaviors
{
    public interface IBehaviorAction
    {
        Task<bool> ExecuteAsync(object triggerSender, VisualElement attachedVisualElement);
    }
}

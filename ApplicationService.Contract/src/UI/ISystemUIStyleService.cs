/*
 * Contract to read the system UI style and observe its changes.
 */
using System;

namespace ApplicationService.Contract.UI
{
    public interface ISystemUIStyleService
    {
        UIStyle CurrentSystemUIStyle { get; }

        IObservable<UIStyle> SystemUIStyle { get; }
    }
}

/*
 * Contract to read the app's UI style, observe its changes, and set it asynchronously with a bool
 * result.
 */
using System;

namespace ApplicationService.Contract.UI
{
    public interface IApplicationUIStyleService
    {
        UIStyle CurrentApplicationUIStyle { get; }

        IObservable<UIStyle> ApplicationUIStyle { get; }

        System.Threading.Tasks.Task<bool> SetApplicationUIStyleAsync(UIStyle style);
    }
}

using System;
using ReactiveUI;

namespace Presentation.ViewModel
{
    /// <summary>
    /// A reactive view model whose resources are released on disposal.
    /// </summary>
    public interface IBaseViewModel : IReactiveObject, IDisposable
    {
    }
}

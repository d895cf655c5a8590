/*
 * Runs app initialization and returns an IDisposable for the caller to hold and dispose.
 */
using System;

namespace Presentation.Contract.Initializer
{
    public interface IAppInitializer
    {
        IDisposable Init();
    }
}

/*
 * Classifies an exception as a network, API or disk-full error, with each check returning its own
 * boolean.
 */
using System;

namespace Presentation.Contract.Helper.Exception
{
    public interface IExceptionHelper
    {
        bool IsNetworkException(System.Exception exception);
        bool IsAPIException(System.Exception exception);
        bool IsDiskFullException(System.Exception exception);
    }
}

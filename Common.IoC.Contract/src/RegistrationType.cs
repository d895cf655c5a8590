using System;

namespace Common.IoC.Contract;

/// <summary>
/// How long a registered service lives: a new instance per dependency, or one for all.
/// </summary>
[Flags]
public enum RegistrationType
{
    Dependency = 0,
    Singleton = 1
}

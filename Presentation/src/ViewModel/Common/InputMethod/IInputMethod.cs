/*
 * Base input-method contract with a name, plus a typed variant. The typed variant's Data stream
 * pairs each value with the method that produced it, so subscribers can tell sources apart.
 */
namespace Presentation.ViewModel.Common.InputMethod
{
    using System;
    using System.Windows.Input;

    using Business.Contract.Model.Issue.Field;

    using ReactiveUI;

    public interface IInputMethod
    {
        string InputName { get; }
    }

    public interface IInputMethod<TData> : IInputMethod
    {
        IObservable<(IInputMethod<TData> inputMethod, TData data)> Data { get; }
    }
}

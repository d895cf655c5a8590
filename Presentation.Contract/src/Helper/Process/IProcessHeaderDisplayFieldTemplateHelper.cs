/*
 * Evaluates a process header display field template against a process context, producing an
 * observable of typed values.
 */
using System;
using Business.Contract.Model.Process;
using Presentation.Contract.Context;

namespace Presentation.Contract.Helper.Process
{
    public interface IProcessHeaderDisplayFieldTemplateHelper
    {
        IObservable<TValue> EvaluateHeaderDisplayFieldTemplate<TValue>(IProcessContext processContext, IProcessHeaderDisplayFieldTemplate processHeaderDisplayFieldTemplate);
    }
}

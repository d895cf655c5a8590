/*
 * Converts Realm objects into unresolved business entities under a conversion context. The context
 * is disposable, carries a string id, and accepts actions through DoWhenDisposed; each action
 * receives the context itself.
 */
using System;
using Realms;

namespace Business.Model.EntityConverter
{
    using Business.Contract.Model;

    public interface IConversionContext : IDisposable
    {
        string Id { get; }

        void DoWhenDisposed(System.Action<IConversionContext> action);
    }

    internal interface IEntityConverter<D, B>
        where D : class, IRealmObjectBase
        where B : class, IEntity
    {
        IUnresolvedEntity<B> Convert(D data, IConversionContext conversionContext);
    }
}

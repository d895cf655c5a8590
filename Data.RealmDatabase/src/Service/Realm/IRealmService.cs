using System;
using System.Threading.Tasks;

namespace Data.RealmDatabase.Service.Realm
{
    /// <summary>
    /// One database, opened on its own thread: a Realm may only be used on the thread that
    /// opened it, so every callback runs on that thread with that Realm.
    /// </summary>
    public interface IRealmService : IDisposable
    {
        void ExecuteInRealmThread(Action<Realms.Realm> action);

        TResult ExecuteInRealmThread<TResult>(Func<Realms.Realm, TResult> func);

        Task ExecuteInRealmThreadAsync(Action<Realms.Realm> action);

        Task<TResult> ExecuteInRealmThreadAsync<TResult>(Func<Realms.Realm, TResult> func);

        /// <summary>
        /// Runs <paramref name="func"/> on the Realm thread; its continuations come back to it.
        /// </summary>
        Task<TResult> ExecuteInRealmThreadAsync<TResult>(Func<Realms.Realm, Task<TResult>> func);

        /// <summary>
        /// Closes the Realm once the callbacks queued before have run.
        /// </summary>
        Task CloseAsync();
    }
}

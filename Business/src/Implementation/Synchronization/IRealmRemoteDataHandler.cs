/*
 * Handles one piece of remote data of type TData inside a Realm synchronization context, and
 * asynchronously returns a sequence of minor synchronization errors.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Business.Implementation.Synchronization.Context;
using Business.Contract.Exceptions.Synchronization;

namespace Business.Implementation.Synchronization
{
    internal interface IRealmRemoteDataHandler<TData>
    {
        Task<IEnumerable<SynchronizationMinorErrorException>> HandleAsync(
            IRealmSynchronizationContext context,
            TData                        data
        );
    }
}

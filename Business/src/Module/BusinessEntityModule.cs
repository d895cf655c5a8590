using Common.Extension;
using System;
using System.Reactive;

namespace Business.Module
{
    /// <summary>
    /// BusinessEntityModule
    /// </summary>
    internal partial class BusinessEntityModule : Autofac.Module
    {
        /// <summary>
        /// Kept for the registrations in other parts of this partial class; readonly because it is
        /// set once in the constructor.
        /// </summary>
        private readonly IObserver<Unit> _entityChangeObserver;

        /// <summary>
        /// Initializes a new instance of the <see cref="BusinessEntityModule" /> class.
        /// </summary>
        /// <param name="entityChangeObserver">Observer for Database change</param>
        /// <exception cref="ArgumentNullException">entityChangeObserver</exception>
        public BusinessEntityModule(IObserver<Unit> entityChangeObserver)
        {
            // Rejects a null observer here so the module fails at construction rather than later.
            entityChangeObserver.AssertNotNull(nameof(entityChangeObserver));

            _entityChangeObserver = entityChangeObserver;
        }
    }
}

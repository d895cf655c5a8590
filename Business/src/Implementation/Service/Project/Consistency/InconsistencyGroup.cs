/*
 * Creates inconsistency groups only through From, since the constructor is private; every call
 * assigns a fresh GUID string as Id, so two groups with the same name still have different ids.
 */
using System;
using Business.Contract.Service.Project.Consistency;

namespace Business.Implementation.Service.Project.Consistency
{
    internal class InconsistencyGroup : IInconsistencyGroup
    {
        private InconsistencyGroup()
        { }

        public static InconsistencyGroup From(string name, string id = null)
        {
            var result = new InconsistencyGroup
                {
                    Id = Guid.NewGuid().ToString(),
                    Name = name
                };
            return result;
        }

        public string Id { get; private set; }

        public string Name { get; private set; }
    }
}

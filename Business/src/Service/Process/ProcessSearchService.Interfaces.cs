using Business.Contract.Model.Process;
using Business.Contract.Service.Process;
using Business.Service.Search;
using Data.RealmDatabase.Model.Process;

namespace Business.Service.Process
{
    partial class ProcessSearchService :
        IProcessSearchService,
        IRealmSearchService<RealmProcess, IProcess>
    {
    }
}

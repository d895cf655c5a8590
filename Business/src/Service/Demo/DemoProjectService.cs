/*
 * Requests a demo account through the REST demo service and adapts the result to the business
 * contract. The request is copied field by field into its REST counterpart. Cancellation is
 * checked before the call and again after it returns. The result, its user and its project are
 * wrapped in small classes that read their values from the REST objects.
 */
using System.Threading;
using System.Threading.Tasks;
using Business.Contract.Service.Demo;
using Common.Extension;
using Data.RestApi.Contract.Service.Demo;
using DemoRequest = Business.Contract.Service.Demo.DemoRequest;
using IDemoRequestResult = Business.Contract.Service.Demo.IDemoRequestResult;
using IDemoUser = Business.Contract.Service.Demo.IDemoUser;
using IDemoProject = Business.Contract.Service.Demo.IDemoProject;

namespace Business.Service.Demo
{
    public class DemoProjectService : IDemoProjectService
    {
        private readonly IRestApiDemoProjectService _restApiDemoProjectService;

        public DemoProjectService(IRestApiDemoProjectService restApiDemoProjectService)
        {
            restApiDemoProjectService.AssertNotNull(nameof(restApiDemoProjectService));

            _restApiDemoProjectService = restApiDemoProjectService;
        }


        public async Task<IDemoRequestResult> RequestDemoAccountAsync(DemoRequest request, CancellationToken? cancellationToken = null)
        {
            // A missing token becomes CancellationToken.None, so the checks below never throw when
            // the caller passes none.
            var ct = cancellationToken.HasValue ? cancellationToken.Value : CancellationToken.None;
            ct.ThrowIfCancellationRequested();

            // Fields are copied one by one between the two DemoRequest types; a null request
            // throws a NullReferenceException on the first field read.
            var result = await _restApiDemoProjectService.RequestDemoAccountAsync(new Data.RestApi.Contract.Service.Demo.DemoRequest
            {
                CompanyName = request.CompanyName,
                CountryCode = request.CountryCode,
                EmailAddress = request.EmailAddress,
                Industry = request.Industry,
                Name = request.Name,
                PhoneNumber = request.PhoneNumber,
                UseCases = request.UseCases
            }, ct);

            // Checked again after the call, so a cancellation that arrives while the request is in
            // flight still throws instead of returning the result.
            ct.ThrowIfCancellationRequested();

            return new DemoRequestResult(result);
        }

        /// <summary>
        /// The user and project wrappers are created once, in the constructor, while CompanyURL
        /// reads through to the REST result on each access.
        /// </summary>
        public class DemoRequestResult : IDemoRequestResult
        {
            private readonly Data.RestApi.Contract.Service.Demo.IDemoRequestResult _demoRequestResult;

            public DemoRequestResult(Data.RestApi.Contract.Service.Demo.IDemoRequestResult demoRequestResult)
            {
                _demoRequestResult = demoRequestResult;

                // Each wrapper keeps the REST object it was given and reads from it later, so
                // these nested objects must be present on the REST result.
                User = new DemoUser(_demoRequestResult.User);
                Project = new DemoProject(_demoRequestResult.Project);
            }

            public string CompanyURL => _demoRequestResult.CompanyURL;
            public IDemoUser User { get; }
            public IDemoProject Project { get; }

            public class DemoUser : IDemoUser
            {
                private readonly Data.RestApi.Contract.Service.Demo.IDemoUser _demoUser;

                public DemoUser(Data.RestApi.Contract.Service.Demo.IDemoUser demoUser)
                {
                    _demoUser = demoUser;
                }

                /// <summary>
                /// Email comes from the REST user's EmailAddress; Password is passed through
                /// unchanged.
                /// </summary>
                public string Email => _demoUser.EmailAddress;
                public string Password => _demoUser.Password;
            }

            public class DemoProject : IDemoProject
            {
                private readonly Data.RestApi.Contract.Service.Demo.IDemoProject _demoProject;

                public DemoProject(Data.RestApi.Contract.Service.Demo.IDemoProject demoProject)
                {
                    _demoProject = demoProject;
                }

                public string Id => _demoProject.Id;
                public string Code => _demoProject.Code;
            }
        }
    }
}

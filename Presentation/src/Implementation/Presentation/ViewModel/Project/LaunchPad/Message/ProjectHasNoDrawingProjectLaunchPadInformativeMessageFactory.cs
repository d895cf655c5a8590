/*
 * Produces the launch-pad warning shown when the drawing service returns no drawings. Each
 * subscription first pushes an empty message list, then fetches every drawing. Once that fetch
 * finishes, it pushes either a single warning or another empty list. The user, project and
 * suspension arguments do not affect the result. Disposing the subscription stops listening for
 * the pending fetch.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using Business.Contract.Model.Project;
using Business.Contract.Model.User;
using Business.Contract.Service.Drawing;
using Common.Extension;
using Presentation.Resources.i18n;
using Presentation.ViewModel.Common;

namespace Presentation.Implementation.Presentation.ViewModel.Project.LaunchPad.Message
{
    public class ProjectHasNoDrawingProjectLaunchPadInformativeMessageFactory : BaseProjectLaunchPadInformativeMessageFactory
    {
        /// <summary>
        /// Source of the drawing list that decides whether the warning is shown.
        /// </summary>
        private readonly IDrawingService _drawingService;

        public ProjectHasNoDrawingProjectLaunchPadInformativeMessageFactory(IDrawingService drawingService)
        {
            drawingService.AssertNotNull(nameof(drawingService));
            _drawingService = drawingService;
        }

        protected override IObservable<IEnumerable<InformativeMessage>> CreateObservableInformativeMessages(IUser user, IProject project, IObservable<bool> observationCanBeSuspended = null)
        {
            return Observable.Create<IEnumerable<InformativeMessage>>(obs =>
            {
                var compositeDisposable = new CompositeDisposable();
                // Subscribers get an empty list at once, so the launch pad can render before the
                // drawing fetch completes.
                obs.OnNext(Enumerable.Empty<InformativeMessage>());
                // The fetch starts inside Observable.Create, so each subscriber triggers its own
                // call to GetAllDrawingsAsync.
                _drawingService.GetAllDrawingsAsync().ToObservable()
                    .Subscribe(drawings =>
                    {
                        // Zero drawings gives a one-element array holding the warning; any other
                        // count gives an empty list.
                        if (!drawings.Any())
                        {
                            obs.OnNext(new []{ CreateProjectHasNoDrawingInformativeMessage() });
                            return;
                        }
                        obs.OnNext(Enumerable.Empty<InformativeMessage>());
                    }, ex => { }).DisposeWith(compositeDisposable);
                return compositeDisposable;
            });
        }

        private InformativeMessage CreateProjectHasNoDrawingInformativeMessage()
        {
            return InformativeMessage.Warning(Strings.ProjectLaunchPadUserDoNotHaveAccessToADrawingWarningMessage);
        }
    }
}

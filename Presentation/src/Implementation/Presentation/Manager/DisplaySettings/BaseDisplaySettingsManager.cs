using System;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Business.Contract.Model.Project;
using Common.Reactive;
using Presentation.Contract.Manager;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;

namespace Presentation.Implementation.Presentation.Manager.DisplaySettings
{
    /// <summary>
    /// Exposes display settings that follow the current project. On each project change, Switch
    /// drops the stream for the previous project and subscribes to a new one from the subclass, so
    /// late values from an old project never reach DisplaySettings. With no project the value
    /// becomes the default of TDisplaySettings, which is null for reference types. The binding is
    /// disposed with this object.
    /// </summary>
    public abstract class BaseDisplaySettingsManager<TDisplaySettings> : DisposableReactiveObject, IDisplaySettingsManager<TDisplaySettings>
    {
        protected BaseDisplaySettingsManager(IProjectManager projectManager)
        {
            projectManager.WhenAnyValue(m => m.CurrentProject)
                .Select(p =>
                {
                    if (p == null)
                    {
                        return Observable.Return(default(TDisplaySettings));
                    }
                    else
                    {
                        return ObserveDisplaySettings();
                    }
                })
                .Switch()
                .BindTo(this, t => t.DisplaySettings)
                .DisposeWith(Disposables);
        }

        [Reactive]
        public TDisplaySettings DisplaySettings { get; private set; }

        /// <summary>
        /// Called once for each non-null project value that becomes current, and each call's stream
        /// is only read until the project changes again.
        /// </summary>
        protected abstract IObservable<TDisplaySettings> ObserveDisplaySettings();
    }
}

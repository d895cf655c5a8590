/*
 * View model for a tooltip that shows an item's icon and titles and offers two commands, one to
 * change the item profile and one to change the location. Everything comes from an immutable
 * Options value. The display properties read straight from it, and each command calls its task
 * factory with this view model as the argument. A null Options falls back to Options.Default,
 * which has no icon, empty titles and no factories, so both commands stay disabled.
 */
using System;
using System.Reactive;
using System.Reactive.Linq;
using System.Threading.Tasks;
using Common.Contract.Logger;
using Common.Reactive.Contract.Provider;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.EventTracking;
using Presentation.Contract.Icon;
using ReactiveUI;
using Common.Extension;

namespace Presentation.ViewModel.PlanViewer.Control.Tooltip
{
    public class ChangeItemProfileAndLocationTootipViewModel : BaseTootipViewModel
    {
        public ChangeItemProfileAndLocationTootipViewModel(ILogger logger,
            ISchedulerProvider schedulerProvider,
            IEventTracker eventTracker,
            IErrorTracker errorTracker,
            Options? options)
            : base(logger, schedulerProvider, eventTracker, errorTracker)
        {
            // Assigned before the commands are built, because their can-execute values read
            // _options immediately.
            _options = options ?? Options.Default();

            // Observable.Return fixes can-execute once, at construction. Because Options is a
            // readonly struct, a factory that is null here keeps the command disabled for the
            // lifetime of this view model.
            ChangeItemProfileCommand = ReactiveCommand.CreateFromTask(
                () => _options.ChangeItemProfileTaskFactory.Invoke(this),
                Observable.Return(_options.ChangeItemProfileTaskFactory != null));
            ChangeLocationCommand = ReactiveCommand.CreateFromTask(
                () => _options.ChangeLocationTaskFactory.Invoke(this),
                Observable.Return(_options.ChangeLocationTaskFactory != null));
        }

        private readonly Options _options;

        public IFontBasedIcon ItemTemplateIcon => _options.ItemIcon;
        public string ItemTemplateTitle => _options.ItemTemplateTitle;
        public string ItemProfileTitle => _options.ItemProfileTitle;

        public ReactiveCommand<Unit, Unit> ChangeItemProfileCommand { get; }
        public ReactiveCommand<Unit, Unit> ChangeLocationCommand { get; }

        /// <summary>
        /// Immutable settings. The constructor is private, so values come from From or Default,
        /// apart from default(Options), whose members are all null.
        /// </summary>
        public readonly struct Options
        {
            private Options(IFontBasedIcon itemIcon,
                string itemTemplateTitle,
                string itemProfileTitle,
                Func<ChangeItemProfileAndLocationTootipViewModel, Task>? changeItemProfileTaskFactory,
                Func<ChangeItemProfileAndLocationTootipViewModel, Task>? changeLocationTaskFactory)
            {
                ItemIcon = itemIcon;
                ItemTemplateTitle = itemTemplateTitle;
                ItemProfileTitle = itemProfileTitle;
                ChangeItemProfileTaskFactory = changeItemProfileTaskFactory;
                ChangeLocationTaskFactory = changeLocationTaskFactory;
            }

            public IFontBasedIcon ItemIcon { get; }
            public string ItemTemplateTitle { get; }
            public string ItemProfileTitle { get; }
            public Func<ChangeItemProfileAndLocationTootipViewModel, Task>? ChangeItemProfileTaskFactory { get; }
            public Func<ChangeItemProfileAndLocationTootipViewModel, Task>? ChangeLocationTaskFactory { get; }

            public static Options Default()
            {
                // The factory parameters are passed by name, so the call binds to the Func
                // overload; the Action overload uses different parameter names.
                return From(
                    itemIcon: null,
                    itemTemplateTitle: string.Empty,
                    itemProfileTitle: string.Empty,
                    changeItemProfileTaskFactory: null,
                    changeLocationTaskFactory: null);
            }

            public static Options From(IFontBasedIcon itemIcon, string itemTemplateTitle, string itemProfileTitle,
                Func<ChangeItemProfileAndLocationTootipViewModel, Task>? changeItemProfileTaskFactory = null,
                Func<ChangeItemProfileAndLocationTootipViewModel, Task>? changeLocationTaskFactory = null)
            {
                return new Options(
                    itemIcon,
                    itemTemplateTitle,
                    itemProfileTitle,
                    changeItemProfileTaskFactory,
                    changeLocationTaskFactory);
            }

            /// <summary>
            /// Wraps each non-null action in a factory that runs it on the thread pool through
            /// Task.Run, so the command completes when the action finishes. A null action stays
            /// null and disables its command.
            /// </summary>
            public static Options From(IFontBasedIcon itemIcon, string itemTemplateTitle, string itemProfileTitle,
                Action<ChangeItemProfileAndLocationTootipViewModel>? changeItemProfileAction = null,
                Action<ChangeItemProfileAndLocationTootipViewModel>? changeLocationAction = null)
            {
                return From(
                    itemIcon, itemTemplateTitle, itemProfileTitle,
                    changeItemProfileAction != null ? new Func<ChangeItemProfileAndLocationTootipViewModel, Task>(x => Task.Run(() => changeItemProfileAction(x))) : null,
                    changeLocationAction != null ? new Func<ChangeItemProfileAndLocationTootipViewModel, Task>(x => Task.Run(() => changeLocationAction(x))) : null);
            }
        }
    }
}

/*
 * Immutable holder that pairs a display name, a font-based icon and an ActionKind with an
 * already-built reactive command, so a view can show and invoke an action through one object.
 */
using Common.Contract.Logger;
using Presentation.Contract.Icon;
using ReactiveUI;
using System;

namespace Presentation.ViewModel.Diagnostic
{
    public class CommandWrapper
    {
        public CommandWrapper(
            String name,
            IFontBasedIcon icon,
            ActionKind actionKind,
            IReactiveCommand command)
        {
            Name = name;
            Icon = icon;
            ActionKind = actionKind;

            Command = command;
        }

        public String Name { get; }

        public IFontBasedIcon Icon { get; }

        public ActionKind ActionKind { get; }

        public IReactiveCommand Command { get; }
    }
}

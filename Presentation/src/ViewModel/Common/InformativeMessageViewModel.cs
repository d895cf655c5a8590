/*
 * Immutable notification records that carry a severity level, text, optional actions and an
 * optional id. They can only be built through the Info, Warning and Error factories, each of which
 * fixes the level. Each action pairs a title with a callback to run.
 */
using System.Collections.Generic;
using System.Linq;
using Presentation.ViewModel.Common;

namespace Presentation.ViewModel.Common
{
    public class InformativeMessage
    {
        public MessageLevel Level { get; }

        public string Message { get; }

        public IEnumerable<InformativeMessageAction> Actions { get; }

        public string Id { get; }

        /// <summary>
        /// The constructor is private, so every message gets its level from one of the three
        /// factories below.
        /// </summary>
        private InformativeMessage(MessageLevel level, string message, IEnumerable<InformativeMessageAction> actions = null, string id = null)
        {
            Level = level;
            Message = message;
            // A null actions argument becomes an empty sequence, so consumers can enumerate
            // Actions without checking for null.
            Actions = actions ?? Enumerable.Empty<InformativeMessageAction>();
            Id = id;
        }

        internal static InformativeMessage Info(string message, IEnumerable<InformativeMessageAction> actions = null, string id = null)
        {
            return new InformativeMessage(MessageLevel.Info, message, actions, id);
        }

        internal static InformativeMessage Warning(string message, IEnumerable<InformativeMessageAction> actions = null, string id = null)
        {
            return new InformativeMessage(MessageLevel.Warning, message, actions, id);
        }

        internal static InformativeMessage Error(string message, IEnumerable<InformativeMessageAction> actions = null, string id = null)
        {
            return new InformativeMessage(MessageLevel.Error, message, actions, id);
        }
    }

    public sealed class InformativeMessageAction
    {
        public InformativeMessageAction(string title, System.Action handler)
        {
            Title = title;
            Handler = handler;
        }

        public string Title { get; }

        public System.Action Handler { get; }
    }
}

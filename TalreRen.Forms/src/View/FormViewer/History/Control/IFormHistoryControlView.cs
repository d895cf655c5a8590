/*
 * Declares a single IsInteractedWith event for a form history control view.
 */
using System;

namespace TalreRen.Forms.View.FormViewer.History.Control
{
    public interface IFormHistoryControlView
    {
        event EventHandler IsInteractedWith;
    }
}

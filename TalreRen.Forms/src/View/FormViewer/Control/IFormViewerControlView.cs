/*
 * Declares a single IsInteractedWith event for a form viewer control view.
 */
using System;

namespace TalreRen.Forms.View.FormViewer.Control
{
    public interface IFormViewerControlView
    {
        event EventHandler IsInteractedWith;
    }
}

/*
 * Reads and writes plain text on the system clipboard, resolving the ClipboardManager from a fresh
 * Context on every call.
 */
namespace ApplicationService.Android.Clipboard;

using global::Android.Content;
using ApplicationService.Contract.Clipboard;

public class AndroidClipboardService : IClipboardService<string>
{
    private readonly Func<Context> _contextProvider;

    public AndroidClipboardService(Func<Context> contextProvider)
    {
        _contextProvider = contextProvider;
    }

    /// <summary>
    /// Gives null when the clipboard is empty or its primary clip is not plain text. Otherwise only
    /// the first item's text is returned.
    /// </summary>
    public Task<string?> FromClipBoardAsync()
    {
        var clipboardManager = (ClipboardManager)_contextProvider.Invoke().GetSystemService(Context.ClipboardService)!;

        if (!clipboardManager.HasPrimaryClip || (!clipboardManager.PrimaryClipDescription!.HasMimeType("text/plain")))
        {
            return Task.FromResult<string?>(null);
        }

        var item = clipboardManager.PrimaryClip!.GetItemAt(0);
        return Task.FromResult((string?)item!.Text);
    }

    public Task ToClipboardAsync(string value)
    {
        var clipboardManager = (ClipboardManager)_contextProvider.Invoke().GetSystemService(Context.ClipboardService)!;
        // Replaces the whole primary clip with a single plain-text item under the fixed label
        // "label".
        var clip = ClipData.NewPlainText("label", value);
        clipboardManager.PrimaryClip = clip;
        return Task.CompletedTask;
    }
}

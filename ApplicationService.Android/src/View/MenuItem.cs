/*
 * Describes an action-bar menu item, made with either a title or a tinted icon, with a click
 * action and an enabled state. Once bound to an Android menu item, changes to IsEnabled enable or
 * disable it and dim its icon.
 */
using System;
using Android.Views;

namespace ApplicationService.Android.View;

public class MenuItem
{
    private bool _enabled;
    private IMenuItem? _androidMenuItem;

    private MenuItem()
    {
    }

    public string? Title { get; private set; }
    public int IconResource { get; private set; }
    public int TintColorResource { get; private set; }
    public ShowAsAction ShowAsAction { get; set; }
    public Action ClickAction { get; private set; } = null!;

    public bool IsEnabled
    {
        get => _enabled;
        set
        {
            _enabled = value;
            UpdateMenuItemIsEnabled();
        }
    }

    /// <summary>
    /// Assigning IsEnabled and assigning AndroidMenuItem both reapply the state, so the state is
    /// applied whichever of them is set last.
    /// </summary>
    internal IMenuItem? AndroidMenuItem
    {
        get => _androidMenuItem;
        set
        {
            _androidMenuItem = value;
            UpdateMenuItemIsEnabled();
        }
    }
    
    public static MenuItem Create(string title, Action clickHandler)
    {
        return PrivateCreate(clickHandler, title);
    }

    public static MenuItem Create(int iconResource, int tintColorResource, Action clickHandler)
    {
        return PrivateCreate(clickHandler, iconResource: iconResource, tintColorResource: tintColorResource);
    }

    /// <summary>
    /// Title items get icon 0 and tint -1, and icon items get a null title. Every item starts
    /// enabled and always shown as an action.
    /// </summary>
    private static MenuItem PrivateCreate(Action clickHandler, 
        string? title = null, int iconResource = 0, int tintColorResource = -1)
    {
        return new MenuItem {
                Title = title,
                IconResource = iconResource,
                TintColorResource = tintColorResource,
                ShowAsAction = ShowAsAction.Always, 
                ClickAction = clickHandler,
                IsEnabled = true
            };
    }

    private void UpdateMenuItemIsEnabled()
    {
        // Items without a bound Android item or without an icon are left untouched, so a
        // title-only item is not enabled or disabled here.
        if (AndroidMenuItem?.Icon == null) return;

        // Disabled icons are drawn at alpha 155 out of 255.
        var desiredAlpha = IsEnabled ? 255 : 155;
            
        AndroidMenuItem.SetEnabled(IsEnabled);
        // Mutate gives this item its own drawable state, so the alpha change does not affect other
        // uses of the same drawable.
        var mutateIcon = AndroidMenuItem.Icon.Mutate();
        mutateIcon.Alpha = desiredAlpha;
        AndroidMenuItem.SetIcon(mutateIcon);
    }
}

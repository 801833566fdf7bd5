/*
 * Turns the main window into a borderless, fixed-size panel placed by Place from the display's
 * work area, its DPI and the stored PanelHeight. The panel hides when it loses activation unless
 * it is pinned, its menu is open or a dialog is open. ShowPanel remembers another app's foreground
 * window, and HidePanel or PasteToPreviousAsync give the focus back to it, the latter optionally
 * sending Ctrl+V. The tray icon and its menu run their callbacks on the UI thread through OnUi,
 * and Dispose releases the tray and the icon.
 */
using System.Runtime.InteropServices;
using H.NotifyIcon.Core;
using Microsoft.UI.Windowing;
using Microsoft.UI.Xaml;
using Windows.Graphics;
using WinRT.Interop;

namespace DalviNia;

/// <summary>
/// Makes the main window the borderless clip panel at the bottom of the screen, shows and hides
/// it, returns the focus to the window that had it, and keeps the tray icon.
/// </summary>
internal sealed class WindowsShell : IDisposable
{
    readonly MainWindow window;
    readonly IntPtr hwnd;
    readonly System.Drawing.Icon icon;
    readonly TrayIconWithContextMenu tray;
    // The last foreground window of another app, which gets the focus (and a paste) back.
    IntPtr previous;

    internal bool MenuOpen { get; set; }

    /// <summary>
    /// GetKeyState sets the high bit while a key is down, which makes the short negative.
    /// </summary>
    internal static bool ControlDown => GetKeyState(VK_CONTROL) < 0;

    public WindowsShell(MainWindow window)
    {
        this.window = window;
        hwnd = WindowNative.GetWindowHandle(window);
        var presenter = OverlappedPresenter.Create();
        presenter.SetBorderAndTitleBar(false, false);
        presenter.IsResizable = false;
        presenter.IsMaximizable = false;
        presenter.IsMinimizable = false;
        window.AppWindow.SetPresenter(presenter);
        Place();
        window.Activated += (_, e) =>
        {
            // Deactivation hides the panel without giving the focus back, because another window
            // is already taking it.
            if (e.WindowActivationState == WindowActivationState.Deactivated && !window.Preferences.Pinned && !MenuOpen && !window.DialogOpen) HidePanel(false);
        };

        // The tray uses the icon of the running executable.
        icon = System.Drawing.Icon.ExtractAssociatedIcon(Environment.ProcessPath!)!;
        tray = new TrayIconWithContextMenu { ToolTip = "Clipper", UseStandardTooltip = true, Icon = icon.Handle };
        tray.ContextMenu = new PopupMenu
        {
            Items =
            {
                new PopupMenuItem(L10n.Text("打开 Clipper"), (_, _) => OnUi(ShowPanel)),
                new PopupMenuItem(L10n.Text("设置"), (_, _) => OnUi(window.OpenSettings)),
                new PopupMenuItem(L10n.Text("退出 Clipper"), (_, _) => OnUi(() => { window.Close(); Application.Current.Exit(); })),
            },
        };
        // The right button opens the menu (TrayIconWithContextMenu does that itself).
        tray.MessageWindow.MouseEventReceived += (_, e) => { if (e.MouseEvent == MouseEvent.IconLeftMouseUp) OnUi(ShowPanel); };
        // Created only after the menu and the mouse handler are attached.
        tray.Create();
    }

    // Tray callbacks come on the tray's own thread.
    void OnUi(Action action) => window.DispatcherQueue.TryEnqueue(() => action());

    void Place()
    {
        var area = DisplayArea.GetFromWindowId(window.AppWindow.Id, DisplayAreaFallback.Nearest).WorkArea;
        // The scale is DPI / 96, so 144 DPI gives 1.5.
        var bounds = ClipPresentation.PanelBounds(area.X, area.Y, area.Width, area.Height, GetDpiForWindow(hwnd) / 96.0, window.Preferences.PanelHeight);
        window.AppWindow.MoveAndResize(new RectInt32(bounds.X, bounds.Y, bounds.Width, bounds.Height));
    }

    internal void ShowPanel()
    {
        var foreground = GetForegroundWindow();
        GetWindowThreadProcessId(foreground, out var process);
        // Windows of this process are ignored, so previous always stays on another app's window; a
        // zero handle is ignored as well.
        if (foreground != IntPtr.Zero && process != Environment.ProcessId) previous = foreground;
        // Placing before showing picks up the current display and any height change.
        Place();
        window.AppWindow.Show();
        window.Activate();
        SetForegroundWindow(hwnd);
    }

    internal void HidePanel(bool restoreFocus)
    {
        window.AppWindow.Hide();
        // Focus is restored only when a window was recorded.
        if (restoreFocus && previous != IntPtr.Zero) SetForegroundWindow(previous);
    }

    internal void SetPanelHeight(double height)
    {
        window.Preferences.PanelHeight = height;
        window.Preferences.Save();
        // A hidden panel is not moved; ShowPanel places it on the next show.
        if (window.AppWindow.IsVisible) Place();
    }

    internal void ActivateWindow(Window other)
    {
        other.Activate();
        SetForegroundWindow(WindowNative.GetWindowHandle(other));
    }

    internal async Task PasteToPreviousAsync(bool paste)
    {
        HidePanel(true);
        if (!paste || previous == IntPtr.Zero) return;
        // Gives the target window a moment to take the focus before the keys arrive.
        await Task.Delay(100);
        // Ctrl down, V down, V up, Ctrl up: a complete Ctrl+V press.
        var keys = new[] { Key(VK_CONTROL, 0), Key(VK_V, 0), Key(VK_V, KEYEVENTF_KEYUP), Key(VK_CONTROL, KEYEVENTF_KEYUP) };
        // The struct size is passed so the system can check it against its INPUT layout.
        SendInput((uint)keys.Length, keys, Marshal.SizeOf<Input>());
    }

    public void Dispose()
    {
        tray.Dispose();
        icon.Dispose();
    }

    static Input Key(ushort key, uint flags) => new() { Type = INPUT_KEYBOARD, Keyboard = new() { VirtualKey = key, Flags = flags } };

    /// <summary>
    /// Windows virtual-key codes for Ctrl and V.
    /// </summary>
    const int VK_CONTROL = 0x11;
    const ushort VK_V = 0x56;
    const uint INPUT_KEYBOARD = 1, KEYEVENTF_KEYUP = 2;

    [StructLayout(LayoutKind.Sequential)]
    struct KeyboardInput { public ushort VirtualKey, Scan; public uint Flags, Time; public IntPtr ExtraInfo; }

    // INPUT's union is as large as MOUSEINPUT, which is 8 bytes longer than KEYBDINPUT.
    [StructLayout(LayoutKind.Sequential)]
    struct Input { public uint Type; public KeyboardInput Keyboard; public long Padding; }

    [DllImport("user32.dll")] static extern IntPtr GetForegroundWindow();
    [DllImport("user32.dll")] static extern bool SetForegroundWindow(IntPtr window);
    [DllImport("user32.dll")] static extern uint GetWindowThreadProcessId(IntPtr window, out uint process);
    [DllImport("user32.dll")] static extern uint GetDpiForWindow(IntPtr window);
    [DllImport("user32.dll")] static extern short GetKeyState(int key);
    [DllImport("user32.dll")] static extern uint SendInput(uint count, Input[] inputs, int size);
}

// Stand-in for the WinUIEx package, which is not served here: only the one member this app calls.
using Microsoft.UI.Windowing;
using Microsoft.UI.Xaml;
using Windows.Graphics;

namespace WinUIEx;

public static class WindowExtensions
{
    /// <summary>
    /// Moves the window's AppWindow to the centre of the work area of the display it is on.
    /// </summary>
    public static void CenterOnScreen(this Window window)
    {
        var appWindow = window.AppWindow;
        var area = DisplayArea.GetFromWindowId(appWindow.Id, DisplayAreaFallback.Nearest).WorkArea;
        appWindow.Move(new PointInt32(area.X + (area.Width - appWindow.Size.Width) / 2, area.Y + (area.Height - appWindow.Size.Height) / 2));
    }
}

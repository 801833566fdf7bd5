/*
 * Builds UI pieces with one shared look: static brushes for a fixed color set, a wrapping
 * semibold-or-normal text block, and a transparent 34-by-34 glyph button that wires a click
 * callback and labels itself through L10n.Text.
 */
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Media;
using Windows.UI;

namespace DalviNia;

internal static class Palette
{
    /// <summary>
    /// Each getter creates a new brush on every access, so callers never share one brush instance.
    /// </summary>
    public static SolidColorBrush White => new(Microsoft.UI.Colors.White);
    public static SolidColorBrush Ink => new(Color.FromArgb(0xFF, 0x1A, 0x1F, 0x29));
    public static SolidColorBrush Blue => new(Color.FromArgb(0xFF, 0x1F, 0x64, 0xFF));
    public static SolidColorBrush Border => new(Color.FromArgb(0xFF, 0xE6, 0xE8, 0xED));
    public static SolidColorBrush Muted => new(Color.FromArgb(0xFF, 0x75, 0x7C, 0x89));
    public static SolidColorBrush Soft => new(Color.FromArgb(0xFF, 0xF6, 0xF7, 0xFA));
    public static TextBlock Text(string text, double size = 13, bool bold = false) =>
        new() { Text = text, FontSize = size, FontWeight = bold ? Microsoft.UI.Text.FontWeights.SemiBold : Microsoft.UI.Text.FontWeights.Normal, Foreground = Ink, TextWrapping = TextWrapping.Wrap };
    public static Button Icon(string glyph, string label, Action clicked)
    {
        var button = new Button { Content = new FontIcon { Glyph = glyph, FontSize = 16 }, Foreground = Blue, Background = new SolidColorBrush(Microsoft.UI.Colors.Transparent), BorderThickness = new Thickness(0), Width = 34, Height = 34, Padding = new Thickness(6) };
        // The same translated label is used for both the tooltip and the accessibility name, so
        // both stay in step.
        ToolTipService.SetToolTip(button, L10n.Text(label));
        Microsoft.UI.Xaml.Automation.AutomationProperties.SetName(button, L10n.Text(label));
        button.Click += (_, _) => clicked();
        return button;
    }
}

using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Media;

namespace DalviNia;

static class WindowAppearance
{
    /// <summary>The app's common window look.</summary>
    public static void Apply(Window window) => window.SystemBackdrop = new MicaBackdrop();
}

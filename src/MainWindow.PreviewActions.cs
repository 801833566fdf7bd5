/*
 * Handles favouriting, deleting and opening links for a clip preview, each step delegating to the
 * owning window and then reading back the owner's clip list.
 */
using System.Text.Json;
using System.Text.Json.Nodes;
using Microsoft.UI.Input;
using Microsoft.UI.Text;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Media;

namespace DalviNia;

public sealed partial class MainWindow
{
sealed partial class ClipPreview
{
    private async Task ToggleFavorite(Button favorite)
    {
        await owner.Action("favourite", new JsonObject { ["clipId"] = Str(clip, "id", "") });
        // The icon state is read from the owner's list after the action, matched by id; if the
        // clip is not found, the comparison fails and the second glyph is shown.
        var refreshed = owner.clips.FirstOrDefault(c => Str(c, "id", "") == Str(clip, "id", ""));
        favorite.Content = new FontIcon { Glyph = refreshed?["favourite"]?.GetValue<bool>() == true ? "\uE735" : "\uE734", FontSize = 16 };
    }

    private async Task Delete()
    {
        await owner.DeleteClip(clip);
        // The preview closes only when the clip is gone from the owner's list after deletion.
        if (!owner.clips.Any(c => Str(c, "id", "") == Str(clip, "id", ""))) window.Close();
    }

    private async void OpenBrowserLink(object sender, RoutedEventArgs e)
    {
        await owner.Run(PreviewAction);
    }
}
}

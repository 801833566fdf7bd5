/*
 * Collects MainWindow's user actions: dialogs gather input, then named actions with JsonObject
 * arguments go to the core through Action or core.Call. The file also covers clipboard capture,
 * retrying thumbnails, temporary exports for previews, device cards and the approval of a pairing
 * code. The small static readers Bool, Num and Time are lenient: bad or missing JSON values fall
 * back instead of throwing, and other files call Num and Time as well.
 */
using System.Runtime.InteropServices;
using System.Text.Json.Nodes;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Windows.ApplicationModel.DataTransfer;

namespace DalviNia;

public sealed partial class MainWindow
{
    void ToggleSearch()
    {
        // When the search box is hidden, FocusSearch takes over; otherwise the box is collapsed
        // and searchVisible is cleared.
        if (search.Visibility != Visibility.Visible) { FocusSearch(); return; }
        searchVisible = false;
        search.Visibility = Visibility.Collapsed;
    }

    async Task AddText()
    {
        var text = new TextBox { AcceptsReturn = true, TextWrapping = TextWrapping.Wrap, MinWidth = 400, MinHeight = 160, MaxHeight = 360 };
        if (await Dialog(L10n.Text("添加文字"), text, L10n.Text("保存")) != ContentDialogResult.Primary) return;
        await Action("addText", new JsonObject { ["text"] = text.Text });
    }

    ComboBox ImportGroups()
    {
        var groups = new ComboBox { Header = L10n.Text("分组"), MinWidth = 240 };
        groups.Items.Add(L10n.Text("未分组"));
        // A missing or non-array groups value leaves only the ungrouped entry; null or empty names
        // are skipped, so index 0 is always the ungrouped entry.
        foreach (var name in (status["groups"] as JsonArray ?? []).Select(x => x?.ToString() ?? "").Where(x => x.Length > 0)) groups.Items.Add(name);
        groups.SelectedIndex = 0;
        return groups;
    }

    /// <summary>
    /// Without a clip only the group is created.
    /// </summary>
    async Task MoveClip(JsonObject? clip)
    {
        // Creating a group starts empty; moving a clip starts with its current group.
        var name = new TextBox { Header = L10n.Text("分组名称（留空移除）"), Text = clip is null ? "" : Str(clip, "group"), MinWidth = 320 };
        if (await Dialog(L10n.Text(clip is null ? "创建分组" : "移到分组…"), name, L10n.Text("保存")) != ContentDialogResult.Primary) return;
        // The trimmed name is sent even when it is empty.
        var args = new JsonObject { ["name"] = name.Text.Trim() };
        if (clip is not null) args["clipId"] = Str(clip, "id");
        await Action("group", args);
    }

    async Task DeleteClip(JsonObject clip)
    {
        if (await Dialog(L10n.Text("删除此内容？"), Palette.Text(L10n.Text("删除会同步至其他设备。"), 13), L10n.Text("删除")) != ContentDialogResult.Primary) return;
        await Action("delete", new JsonObject { ["clipId"] = Str(clip, "id") });
    }

    async Task CaptureClipboard()
    {
        // Capture runs only when config.captureEnabled is exactly true; a missing config or key
        // skips it.
        if ((status["config"] as JsonObject)?["captureEnabled"]?.GetValue<bool>() != true) return;
        // This app's own write, or a clipboard marked as sensitive, is never captured.
        if (GetClipboardSequenceNumber() == ownClipboardSequence) return;
        var content = Clipboard.GetContent();
        // Any sensitive format anywhere on the clipboard stops capture, as does content without
        // text.
        if (content.AvailableFormats.Any(ClipPresentation.IsSensitiveFormat) || !content.Contains(StandardDataFormats.Text)) return;
        var text = await content.GetTextAsync();
        // lastCaptured stops the same text from being added twice, for example when it is copied
        // two times in a row.
        if (string.IsNullOrEmpty(text) || text == lastCaptured) return;
        lastCaptured = text;
        await core.Call("addText", new JsonObject { ["text"] = text });
    }

    [DllImport("user32.dll")]
    static extern uint GetClipboardSequenceNumber();

    void RetryVisibleThumbnails()
    {
        // Iterates over a snapshot, because the fire-and-forget LoadThumbnail calls run alongside
        // the dictionary; only images that are still alive, still without a source and whose clip
        // is still in historyItems are retried.
        foreach (var (id, target) in thumbnailTargets.ToArray())
            if (target.TryGetTarget(out var image) && image.Source is null && historyItems.FirstOrDefault(c => Str(c, "id") == id) is { } clip)
                _ = LoadThumbnail(clip, image);
    }

    /// <summary>
    /// Exports the clip into a new temporary folder, which ClearPreviews removes.
    /// </summary>
    async Task<string> ExportTemporary(JsonObject clip)
    {
        // The "N" format gives 32 hex digits without hyphens, so each export gets its own folder
        // and equal file names cannot collide.
        var folder = Path.Combine(Path.GetTempPath(), "DalviNia-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(folder);
        // Recorded so that ClearPreviews can delete the folder later.
        previewDirectories.Add(folder);
        var path = Path.Combine(folder, SafeName(clip));
        await core.Call("export", new JsonObject { ["clipId"] = Str(clip, "id"), ["path"] = path });
        return path;
    }

    static string SafeName(JsonObject clip)
    {
        var name = Str(clip, "name");
        if (name.Length == 0)
        {
            // Collapses all whitespace runs into single spaces, e.g. "  Hello\n  world " becomes
            // "Hello world", then keeps at most 40 characters and adds ".txt".
            var words = string.Join(" ", Str(clip, "title", Str(clip, "text")).Split((char[]?)null, StringSplitOptions.RemoveEmptyEntries));
            name = new string(words.Take(40).ToArray()).Trim() + ".txt";
        }
        // Control characters, the platform's invalid file-name characters and the listed reserved
        // characters become '_', e.g. "a/b:c" becomes "a_b_c".
        name = new string(name.Select(c => char.IsControl(c) || Path.GetInvalidFileNameChars().Contains(c) || "<>:\"/\\|?*".Contains(c) ? '_' : c).ToArray()).Trim();
        // Falls back to clip.txt when nothing usable is left.
        return name.Length == 0 || name == ".txt" ? "clip.txt" : name;
    }

    /// <summary>
    /// A reply that is not a JSON object becomes an empty object, so callers can read keys without
    /// null checks.
    /// </summary>
    async Task<JsonObject> call(string action, JsonObject? args = null) => await core.Call(action, args) as JsonObject ?? [];
    static bool Bool(JsonObject? value, string key, bool fallback) => value?[key] is JsonValue item && item.TryGetValue<bool>(out var flag) ? flag : fallback;
    /// <summary>
    /// Parses the node's text, so both 123 and "123" give 123; a missing or non-numeric value gives
    /// 0.
    /// </summary>
    internal static long Num(JsonObject? value, string key) => long.TryParse(value?[key]?.ToString(), out var number) ? number : 0;
    internal static long Time() => DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();

    /// <summary>
    /// The device that asks: the pairing's, with the pairing's request time, else this one.
    /// </summary>
    static JsonObject RequestDevice(JsonObject? pairing)
    {
        // The clone keeps the cached pairing untouched when requestedAt is set below; a JsonNode
        // can have only one parent.
        var device = pairing?["device"]?.DeepClone() as JsonObject ?? WindowsIdentity.Information();
        // ??= keeps the device's own requestedAt when it already has one.
        device["requestedAt"] ??= pairing?["requestedAt"]?.DeepClone();
        return device;
    }

    Border DeviceCard(JsonObject device, bool request)
    {
        var details = new StackPanel { Spacing = 2 };
        details.Children.Add(Palette.Text(DevicePresentation.Name(device), 14, true));
        var summary = Palette.Text(DevicePresentation.Summary(device), 12);
        summary.Foreground = Palette.Muted;
        details.Children.Add(summary);
        // Request cards show the request time, other cards the last-seen time.
        details.Children.Add(Palette.Text(L10n.Text(request ? "申请时间" : "最近活跃") + " " + DevicePresentation.Time(device[request ? "requestedAt" : "lastSeen"]), 12));
        if (Bool(device, "current", false)) details.Children.Add(Palette.Text(L10n.Text("当前设备"), 12, true));
        var row = new StackPanel { Orientation = Orientation.Horizontal, Spacing = 12 };
        row.Children.Add(new FontIcon { Glyph = DevicePresentation.Glyph(device), FontSize = 22, Foreground = Palette.Blue, VerticalAlignment = VerticalAlignment.Top });
        row.Children.Add(details);
        return new Border { Child = row, Padding = new Thickness(12), BorderBrush = Palette.Border, BorderThickness = new Thickness(1), CornerRadius = new CornerRadius(10) };
    }

    async Task AuthorizeCode(string text)
    {
        // Normalize returns null for an incomplete code, and the IOException carries the
        // user-facing message.
        var code = AuthorizationCode.Normalize(text) ?? throw new IOException(L10n.Text("请输入完整的 12 位授权码"));
        var request = await call("pairingRequest", new JsonObject { ["code"] = code });
        var panel = new StackPanel { Spacing = 12 };
        panel.Children.Add(DeviceCard(RequestDevice(request), true));
        panel.Children.Add(Palette.Text(Str(request, "fingerprint") + L10n.Text("\n仅当请求设备显示相同指纹时授权。"), 13));
        // The core approves nothing unless the user confirms that the fingerprints match;
        // cancelling returns here.
        if (await Dialog(L10n.Text("确认请求设备"), panel, L10n.Text("指纹一致，授权")) != ContentDialogResult.Primary) return;
        await core.Call("approvePairing", new JsonObject { ["code"] = code, ["passphrase"] = DeviceSecret.GetOrCreate() });
        await Dialog(L10n.Text("授权成功"), Palette.Text(L10n.Text("新设备将自动连接并同步。"), 13, false), L10n.Text("完成"));
    }
}

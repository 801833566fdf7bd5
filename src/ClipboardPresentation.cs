/*
 * Turns stored clip records, held as JSON objects, into what the clipboard panel shows and filters
 * on: text with fallbacks, a detected web link, a kind, size and time labels, and the panel's
 * screen rectangle. Kind is derived through Link, so a clip whose text or title holds an http or
 * https address counts as a link whatever its stored type. Matches filters on that derived kind.
 */
using System.Drawing;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using Windows.ApplicationModel.DataTransfer;
using Windows.Security.Credentials;
using ZXing;

namespace DalviNia;

public readonly record struct PanelRectangle(int X, int Y, int Width, int Height);

public static class ClipPresentation
{
    public static string Text(JsonObject clip, string key, string fallback = "") => clip[key]?.ToString() ?? fallback;
    public static Uri? Link(JsonObject clip)
    {
        // Searches the text field, or the title when text is absent, for the first http or https
        // run up to whitespace, an angle bracket or a quote. It then strips trailing punctuation,
        // including full-width marks, so a sentence-ending character is not taken as part of the
        // address.
        var value = Regex.Match(Text(clip, "text", Text(clip, "title", "")), @"https?://[^\s<>""']+", RegexOptions.IgnoreCase).Value.TrimEnd('.', ',', ';', ')', ']', '。', '，');
        return value.Length > 0 && Uri.TryCreate(value, UriKind.Absolute, out var uri) && uri.Host.Length > 0 ? uri : null;
    }
    public static string Kind(JsonObject clip) => Link(clip) is null ? Text(clip, "type", "text") : "link";
    public static bool Matches(JsonObject clip, string query, string group, string kind)
    {
        if (group == "★" && clip["favourite"]?.GetValue<bool>() != true) return false;
        if (group != "" && group != "★" && Text(clip, "group", "") != group) return false;
        // A file filter also admits folder and svg clips; any other non-empty kind must match
        // exactly.
        if (kind != "" && Kind(clip) != kind && (kind != "file" || (Kind(clip) != "folder" && Kind(clip) != "svg"))) return false;
        return string.IsNullOrWhiteSpace(query) || string.Join(" ", Text(clip, "title"), Text(clip, "text"), Text(clip, "name"), Text(clip, "group")).Contains(query, StringComparison.OrdinalIgnoreCase);
    }
    public static PanelRectangle PanelBounds(int left, int top, int width, int height, double scale, double requestedHeight = 430)
    {
        if (!double.IsFinite(scale) || scale <= 0) scale = 1;
        if (!double.IsFinite(requestedHeight)) requestedHeight = 430;
        requestedHeight = Math.Clamp(requestedHeight, 400, 760);
        // The shadow margin scales with DPI but is capped at a quarter of the smaller side.
        // Example: 800x600 at scale 1.5 gives shadow 18 and panel height min(645, 564) = 564, so
        // the result is (18, 18, 764, 564), anchored to the bottom edge.
        var shadow = Math.Min((int)Math.Round(12 * scale), Math.Max(0, Math.Min(width, height) / 4));
        var panelHeight = Math.Min((int)Math.Round(requestedHeight * scale), Math.Max(1, height - shadow * 2));
        return new(left + shadow, top + height - shadow - panelHeight, Math.Max(1, width - shadow * 2), panelHeight);
    }
    public static bool IsSensitiveFormat(string value) => new[]
    {
        "ExcludeClipboardContentFromMonitorProcessing",
        "Clipboard Viewer Ignore",
        "com.agilebits.onepassword",
        "org.nspasteboard.ConcealedType",
        "org.dalvinia.own-write"
    }.Contains(value, StringComparer.OrdinalIgnoreCase);

    public static string Size(JsonObject clip)
    {
        // Missing, unparseable or non-positive sizes show a localized label instead of a byte
        // count; 1536 bytes gives 1.5 KB.
        if (!long.TryParse(Text(clip, "size", ""), out var bytes) || bytes <= 0) return L10n.Text("端到端加密");
        return bytes switch { < 1024 => $"{bytes} B", < 1048576 => $"{bytes / 1024.0:0.#} KB", < 1073741824 => $"{bytes / 1048576.0:0.#} MB", _ => $"{bytes / 1073741824.0:0.#} GB" };
    }
    public static string Time(JsonObject clip)
    {
        if (!long.TryParse(Text(clip, "created", ""), out var value)) return "";
        try { return DateTimeOffset.FromUnixTimeMilliseconds(value).ToLocalTime().ToString("MM/dd HH:mm"); } catch { return ""; }
    }
    public static string KindLabel(string kind) => L10n.Text(kind switch { "text" => "文字", "link" => "链接", "image" => "图片", "file" => "文件", "folder" => "文件夹", "code" => "代码", "svg" => "矢量图", _ => "内容" });
}

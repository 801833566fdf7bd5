/*
 * Splits a long text into pages of 16000 characters for display, with ordinal case-insensitive
 * search and a mapping from a character offset back to its page. The static helpers take the text
 * from a JSON object's "text" field, or from "document.text" when that is missing.
 */
using System.Text.Json.Nodes;

namespace DalviNia;

public sealed class PreviewText
{
    public const int PageSize = 16000;
    readonly string text;
    /// <summary>
    /// Offset 0 is always present, so Count is at least 1 even for empty text, and Page(0) returns
    /// "".
    /// </summary>
    readonly List<int> starts = [0];
    public PreviewText(string value)
    {
        text = value;
        // Text of 40000 characters gives starts 0, 16000, 32000. When a boundary falls inside a
        // surrogate pair, it moves back one, that page becomes 15999 long, and later starts count
        // on from the moved position.
        for (var start = PageSize; start < value.Length; start += PageSize)
        {
            // Avoid splitting UTF-16 surrogate pairs between preview pages.
            if (char.IsLowSurrogate(value[start]) && char.IsHighSurrogate(value[start - 1]))
                start--;
            starts.Add(start);
        }
    }
    public int Count => starts.Count;
    public string Page(int index)
    {
        index = Math.Clamp(index, 0, Count - 1);
        var start = starts[index];
        return text[start..(index + 1 < Count ? starts[index + 1] : text.Length)];
    }
    public int Find(string? query, int start) =>
        string.IsNullOrEmpty(query) ? -1 : text.IndexOf(query, Math.Clamp(start, 0, text.Length), StringComparison.OrdinalIgnoreCase);
    public int PageAt(int offset)
    {
        var index = starts.BinarySearch(Math.Clamp(offset, 0, text.Length));
        // A miss gives the page before the insertion point. For offset 20000 with starts 0, 16000,
        // 32000, ~index is 2, so page 1 is returned.
        return index < 0 ? Math.Max(0, ~index - 1) : index;
    }
    public int Start(int index) => starts[Math.Clamp(index, 0, Count - 1)];
    public static string Content(JsonObject value) => value["text"]?.GetValue<string>() ?? value["document"]?["text"]?.GetValue<string>() ?? "";
    public static bool HasOriginalText(JsonObject value) => value["text"] is JsonValue;
}

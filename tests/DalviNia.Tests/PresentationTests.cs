/*
 * Exercises the presentation helpers behind the clip history and device views:
 * HistoryUpdates.Apply merging fresh clips into an observable list, PreviewText paging and search,
 * ClipPresentation links, filters, panel placement and formatting, DevicePresentation labels and
 * SettingsValues parsing. Clips are JsonObject values, built either from JSON text or from an id
 * and a version field. The class joins the culture collection because several cases switch
 * CurrentCulture through Culture.
 */
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Text.Json.Nodes;
using DalviNia;
using Xunit;

namespace DalviNia.Tests;

[Collection("culture")]
public class PresentationTests
{
    static JsonObject Json(string json) => JsonNode.Parse(json)!.AsObject();
    static string[] Ids(string spec) => spec.Split(',', StringSplitOptions.RemoveEmptyEntries);
    /// <summary>
    /// Only the v field differs between versions, so a test can mark changed content without
    /// changing the id.
    /// </summary>
    static JsonObject Clip(string id, int version = 1) => new() { ["id"] = id, ["v"] = version };

    // HistoryUpdates. "*" marks an incoming item whose content changed.
    [Theory]
    [InlineData("a,b,c,d", "b,d")]
    [InlineData("a,b", "x,a,y,b,z")]
    [InlineData("a,b,c", "a,b*,c")]
    public void ApplyMakesTheListEqualIncomingAndKeepsUnchangedInstances(string before, string after)
    {
        // These are the very instances placed in the list, so Assert.Same can tell a kept item
        // from a replaced one.
        var original = Ids(before).ToDictionary(id => id, id => Clip(id));
        var current = new ObservableCollection<JsonObject>(original.Values);
        // A trailing * gives the incoming copy version 2; for example, b* in the third case
        // becomes b with v 2.
        var incoming = Ids(after).Select(x => Clip(x.TrimEnd('*'), x.EndsWith('*') ? 2 : 1)).ToList();
        var actions = new List<NotifyCollectionChangedAction>();
        current.CollectionChanged += (_, e) => actions.Add(e.Action);

        HistoryUpdates.Apply(current, incoming);

        Assert.Equal(incoming.Select(x => x.ToJsonString()), current.Select(x => x.ToJsonString()));
        for (var i = 0; i < incoming.Count; i++)
        {
            var id = incoming[i]["id"]!.ToString();
            // An item must stay the same instance only when its id was there before and its
            // content is unchanged; new and changed ids must be the incoming objects.
            var kept = original.TryGetValue(id, out var old) && !Ids(after)[i].EndsWith('*');
            Assert.Same(kept ? old : incoming[i], current[i]);
        }
        // Updates must arrive as fine-grained events, never as a Reset, with exactly one Replace
        // per changed item.
        Assert.DoesNotContain(NotifyCollectionChangedAction.Reset, actions);
        Assert.Equal(after.Count(c => c == '*'), actions.Count(x => x == NotifyCollectionChangedAction.Replace));
    }

    [Fact]
    public void ApplyReordersWithASingleMove()
    {
        var current = new ObservableCollection<JsonObject>([Clip("a"), Clip("b"), Clip("c")]);
        var events = new List<NotifyCollectionChangedEventArgs>();
        current.CollectionChanged += (_, e) => events.Add(e);
        // Rotating a,b,c into c,a,b must come out as one Move of c from index 2 to 0, not a remove
        // and insert.
        HistoryUpdates.Apply(current, [Clip("c"), Clip("a"), Clip("b")]);
        var move = Assert.Single(events);
        Assert.Equal((NotifyCollectionChangedAction.Move, 2, 0), (move.Action, move.OldStartingIndex, move.NewStartingIndex));
    }

    [Fact]
    public void ApplyTreatsAMissingIdAsEmpty()
    {
        // With no id field, both sides count as the empty id, so the equal item is matched rather
        // than added again.
        var current = new ObservableCollection<JsonObject>([new JsonObject { ["text"] = "x" }]);
        HistoryUpdates.Apply(current, [new JsonObject { ["text"] = "x" }]);
        Assert.Single(current);
        // An id-less copy beyond the incoming ones is removed, so repeated applies do not pile up.
        current.Add(new JsonObject { ["text"] = "y" });
        // Two id-less items now face one incoming item: the surplus one goes, and the remaining
        // slot ends up holding the z content.
        HistoryUpdates.Apply(current, [new JsonObject { ["text"] = "z" }]);
        Assert.Equal("z", Assert.Single(current)["text"]!.ToString());
    }

    // PreviewText
    [Theory]
    [InlineData(16000, new[] { 0 })]
    [InlineData(40000, new[] { 0, 16000, 32000 })]
    public void PagesStartEvery16000Chars(int length, int[] starts)
    {
        var text = string.Concat(Enumerable.Range(0, length).Select(i => (char)('a' + i % 26)));
        var preview = new PreviewText(text);
        Assert.Equal(starts, Enumerable.Range(0, preview.Count).Select(preview.Start));
        Assert.Equal(text, string.Concat(Enumerable.Range(0, preview.Count).Select(preview.Page)));
        // Page indices outside 0..Count-1 clamp to the first or last page.
        Assert.Equal(preview.Page(0), preview.Page(-1));
        Assert.Equal(preview.Page(preview.Count - 1), preview.Page(preview.Count));
    }

    [Fact]
    public void PageEdgeDoesNotSplitASurrogatePair()
    {
        // The emoji is a surrogate pair at indices 15999 and 16000, straddling the usual 16000
        // boundary, so page 1 must start one char early and page 0 must end before the pair.
        var preview = new PreviewText(new string('a', 15999) + "😀" + new string('b', 100));
        Assert.Equal(15999, preview.Start(1));
        Assert.StartsWith("😀", preview.Page(1));
        Assert.Equal(15999, preview.Page(0).Length);
    }

    /// <summary>
    /// In "Hello World hello" the second hello starts at 12, so a search from 1 skips the first
    /// match. A negative start acts as 0, and a start past the end or an empty query gives -1.
    /// </summary>
    [Theory]
    [InlineData("HELLO", 1, 12)]
    [InlineData("hello", -5, 0)]
    [InlineData("hello", 999, -1)]
    [InlineData("", 0, -1)]
    public void FindIsCaseInsensitiveFromStart(string? query, int start, int expected) =>
        Assert.Equal(expected, new PreviewText("Hello World hello").Find(query, start));

    /// <summary>
    /// Offset 16000 is the first char of page 1, 20000 lies inside that page, and negative offsets
    /// map to page 0.
    /// </summary>
    [Theory]
    [InlineData(16000, 1)]
    [InlineData(20000, 1)]
    [InlineData(-5, 0)]
    public void PageAtFindsThePageHoldingTheOffset(int offset, int page) =>
        Assert.Equal(page, new PreviewText(new string('x', 40000)).PageAt(offset));

    /// <summary>
    /// HasOriginalText is true only when the top-level text is present; an empty clip gives empty
    /// content.
    /// </summary>
    [Theory]
    [InlineData("""{"text":"a","document":{"text":"b"}}""", "a", true)]
    [InlineData("""{"document":{"text":"b"}}""", "b", false)]
    [InlineData("""{}""", "", false)]
    public void ContentPrefersTopLevelText(string clip, string content, bool original)
    {
        Assert.Equal(content, PreviewText.Content(Json(clip)));
        Assert.Equal(original, PreviewText.HasOriginalText(Json(clip)));
    }

    // ClipPresentation
    [Theory]
    [InlineData("""{"text":"(https://example.com/a),，;]"}""", "https://example.com/a")]
    [InlineData("""{"text":"<HTTP://Example.com/x>"}""", "http://example.com/x")]
    [InlineData("""{"title":"https://t.example"}""", "https://t.example/")]
    [InlineData("""{"text":"plain","title":"https://t.example"}""", null)]
    [InlineData("""{"text":"https:///path"}""", null)]
    public void LinkFindsTheFirstUrl(string clip, string? expected) =>
        Assert.Equal(expected, ClipPresentation.Link(Json(clip))?.AbsoluteUri);

    [Theory]
    [InlineData("""{"type":"image","text":"https://x.example"}""", "link")]
    [InlineData("""{"text":"plain"}""", "text")]
    public void KindIsLinkWhenALinkIsFound(string clip, string kind) => Assert.Equal(kind, ClipPresentation.Kind(Json(clip)));

    const string Work = """{"title":"Report","text":"Quarterly numbers","name":"q.txt","group":"Work","favourite":true,"type":"file"}""";

    /// <summary>
    /// The expected values fix the filter rules: ★ selects favourites, a group name must match
    /// case-sensitively, the file kind also admits folders, the query matches case-insensitively
    /// and a blank query matches everything.
    /// </summary>
    [Theory]
    [InlineData(Work, "", "★", "", true)]
    [InlineData("""{}""", "", "★", "", false)]
    [InlineData(Work, "", "Work", "", true)]
    [InlineData(Work, "", "work", "", false)]
    [InlineData(Work, "", "", "file", true)]
    [InlineData("""{"type":"folder"}""", "", "", "file", true)]
    [InlineData("""{"type":"image"}""", "", "", "file", false)]
    [InlineData(Work, "", "", "folder", false)]
    [InlineData(Work, "REPORT", "", "", true)]
    [InlineData(Work, "missing", "", "", false)]
    [InlineData(Work, "  ", "", "", true)]
    public void MatchesAppliesGroupKindAndQuery(string clip, string query, string group, string kind, bool expected) =>
        Assert.Equal(expected, ClipPresentation.Matches(Json(clip), query, group, kind));

    /// <summary>
    /// The expected values follow a margin of 12 times the scale, capped at a quarter of the area,
    /// with the panel aligned to the bottom. In the first case the margin is 18, so x is 118 and w
    /// is 800-36=764; 430*1.5=645 exceeds 600-36=564, so h is 564 and y is 50+600-18-564=68. The 20
    /// by 20 case gives margin 5, so x=y=15 and w=h=10.
    /// </summary>
    [Theory]
    [InlineData(100, 50, 800, 600, 1.5, 430, 118, 68, 764, 564)] // the worked example
    [InlineData(0, 0, 2000, 2000, 1, 100, 12, 1588, 1976, 400)]  // requested height clamps to 400..760
    [InlineData(0, 0, 2000, 2000, 1, 1000, 12, 1228, 1976, 760)]
    [InlineData(0, 0, 2000, 2000, 1, double.NaN, 12, 1558, 1976, 430)]
    [InlineData(0, 0, 2000, 2000, 0, 430, 12, 1558, 1976, 430)]  // invalid scales count as 1
    [InlineData(10, 10, 20, 20, 1, 430, 15, 15, 10, 10)]        // shadow at most a quarter of the area
    public void PanelBounds(int left, int top, int width, int height, double scale, double requested, int x, int y, int w, int h) =>
        Assert.Equal(new PanelRectangle(x, y, w, h), ClipPresentation.PanelBounds(left, top, width, height, scale, requested));

    /// <summary>
    /// Sizes step by 1024: 1536 is 1.5 KB and 1610612736 is 1.5 GB. A numeric string is read too,
    /// and a zero or missing size shows the localized end-to-end encryption text instead.
    /// </summary>
    [Theory]
    [InlineData("""{"size":1023}""", "1023 B")]
    [InlineData("""{"size":1536}""", "1.5 KB")]
    [InlineData("""{"size":"1048576"}""", "1 MB")]
    [InlineData("""{"size":1610612736}""", "1.5 GB")]
    [InlineData("""{}""", "End-to-end encryption")]
    [InlineData("""{"size":0}""", "End-to-end encryption")]
    public void Size(string clip, string expected)
    {
        using var _ = new Culture("en-US");
        Assert.Equal(expected, ClipPresentation.Size(Json(clip)));
    }

    /// <summary>
    /// A missing created field and an out-of-range timestamp both give an empty string rather than
    /// throwing.
    /// </summary>
    [Theory]
    [InlineData("""{}""")]
    [InlineData("""{"created":253402300800000}""")]
    public void TimeIsEmptyWhenUnparsableOrOutOfRange(string clip) => Assert.Equal("", ClipPresentation.Time(Json(clip)));

    [Fact]
    public void TimeShowsLocalMonthDayAndClock()
    {
        using var _ = new Culture("en-GB");
        // The value is built from a local DateTime, so the expected strings hold in whatever time
        // zone the tests run.
        var created = new DateTimeOffset(new DateTime(2024, 3, 5, 14, 7, 0, DateTimeKind.Local)).ToUnixTimeMilliseconds();
        Assert.Equal("03/05 14:07", ClipPresentation.Time(new JsonObject { ["created"] = created }));
        // Clip times leave out the year, while device times use the culture's full short date,
        // which is day-first for en-GB.
        Assert.Equal("05/03/2024 14:07", DevicePresentation.Time(created));
    }

    // DevicePresentation
    [Theory]
    [InlineData("IPHONE", "iPhone", "\uE8EA")]
    [InlineData("iPadOS", "iPad", "\uE70A")]
    [InlineData("macOS", "Mac", "\uE770")]
    [InlineData("Windows", "Windows", "\uE770")]
    [InlineData("harmonyos", "HarmonyOS", "\uE8EA")]
    [InlineData("web", "Browser", "\uE774")]
    [InlineData("Linux", "Linux", "\uE770")]
    [InlineData(null, "Device", "\uE8EA")]
    public void PlatformLabelAndGlyph(string? platform, string label, string glyph)
    {
        // Labels such as Browser and Device are localized, so the culture is fixed.
        using var _ = new Culture("en-US");
        // A null platform becomes a JSON null and falls back to Device; matching ignores case, as
        // IPHONE and harmonyos show.
        var info = new JsonObject { ["platform"] = platform };
        Assert.Equal((label, glyph), (DevicePresentation.Platform(info), DevicePresentation.Glyph(info)));
    }

    [Theory]
    [InlineData("""{"name":"Desk","model":"Surface","platform":"windows"}""", "Desk")]
    [InlineData("""{"name":"","model":"Surface","platform":"windows"}""", "Surface")]
    [InlineData("""{"name":"","model":"","platform":"windows"}""", "Windows")]
    public void NameFallsBackToModelThenPlatform(string info, string expected) =>
        Assert.Equal(expected, DevicePresentation.Name(Json(info)));

    /// <summary>
    /// An empty osVersion is dropped, a model equal to the platform label appears once, and the
    /// remaining parts are joined with a middle dot.
    /// </summary>
    [Theory]
    [InlineData("""{"platform":"mac","model":"Mac","osVersion":""}""", "Mac")]
    [InlineData("""{"platform":"windows","osVersion":"11"}""", "Windows · 11")]
    public void SummaryDropsEmptyAndDuplicateParts(string info, string expected) =>
        Assert.Equal(expected, DevicePresentation.Summary(Json(info)));

    /// <summary>
    /// A missing node, zero and an out-of-range timestamp all show an em dash.
    /// </summary>
    [Theory]
    [InlineData(null)]
    [InlineData("0")]
    [InlineData("253402300800000")]
    public void DeviceTimeShowsADashWhenMissingOrInvalid(string? json) =>
        Assert.Equal("—", DevicePresentation.Time(json is null ? null : JsonNode.Parse(json)));

    // SettingsValues
    [Theory]
    [InlineData("""{"a":"False"}""", true, false)]
    [InlineData("""{"a":"yes"}""", true, true)]
    public void BooleanFallsBackWhenMissingOrUnparsable(string value, bool fallback, bool expected) =>
        Assert.Equal(expected, SettingsValues.Boolean(Json(value), "a", fallback));

    /// <summary>
    /// A whole 30.0 is accepted as 30, while 7.5 and the comma text 7,0 both give 0.
    /// </summary>
    [Theory]
    [InlineData("""{"retentionDays":30.0}""", 30)]
    [InlineData("""{"retentionDays":7.5}""", 0)]
    [InlineData("""{"retentionDays":"7,0"}""", 0)]
    public void RetentionDaysAcceptsOnlyTheOffersUnderAnyCulture(string value, int expected)
    {
        // Under de-DE, a culture-sensitive parse would read 7,0 as a number, so these cases check
        // that the parse ignores the current culture.
        using var _ = new Culture("de-DE"); // "30.0" must still parse invariantly
        Assert.Equal(expected, SettingsValues.RetentionDays(Json(value)));
    }
}

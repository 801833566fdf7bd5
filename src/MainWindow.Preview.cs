/*
 * Opens a clip for viewing. PreviewClip asks the core for a preview; when there is text or a link
 * it replaces any open preview with a new ClipPreview window, and otherwise it falls back to
 * PreviewClipAsync. ClipPreview puts a toolbar above a paged reader. PreviewText splits the
 * content into pages, and Find and ShowPage keep pageIndex and lastHit in step so repeated
 * searches move forward. Closing the window clears the owner's reference only if it still points
 * to this window, and closes any web view.
 */
using System.Text.Json.Nodes;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Windows.Graphics;

namespace DalviNia;

public sealed partial class MainWindow
{
    /// <summary>
    /// Text and links open in the preview window; anything else opens an exported copy in its
    /// default app.
    /// </summary>
    async Task PreviewClip(JsonObject clip)
    {
        // A reply that is not an object becomes empty, so a missing preview counts as having no
        // text.
        var preview = await core.Call("preview", new JsonObject { ["clipId"] = Str(clip, "id") }) as JsonObject ?? [];
        // The exported-copy path is taken only when there is neither preview text nor a link.
        if (PreviewText.Content(preview).Length == 0 && ClipPresentation.Link(clip) is null) { await PreviewClipAsync(clip); return; }
        // Closing the old window keeps at most one preview window open.
        previewWindow?.Close();
        previewWindow = new ClipPreview(this, clip, preview).window;
        previewWindow.Activate();
    }

    sealed partial class ClipPreview
    {
        readonly MainWindow owner;
        readonly JsonObject clip, preview;
        readonly Uri? uri;
        internal readonly Window window = new();
        // Row 0 holds the toolbar, row 1 the reader or the web preview.
        readonly Grid root = new();
        readonly Grid reader = new() { RowSpacing = 8 };
        WebView2? browser;
        readonly PreviewText text;
        readonly TextBox page = new() { IsReadOnly = true, AcceptsReturn = true, TextWrapping = TextWrapping.Wrap };
        int pageIndex, lastHit = -1;

        public ClipPreview(MainWindow owner, JsonObject clip, JsonObject preview)
        {
            this.owner = owner; this.clip = clip; this.preview = preview;
            uri = ClipPresentation.Link(clip);
            text = new PreviewText(PreviewText.Content(preview));
            root.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            root.Padding = new Thickness(16);
            root.RowSpacing = 12;
            root.Background = Palette.White;

            var toolbar = new StackPanel { Orientation = Orientation.Horizontal, Spacing = 6 };
            // Declared first because the click lambda captures favorite; it is assigned on the
            // next line, before any click can happen.
            Button favorite = null!;
            favorite = Palette.Icon(clip["favourite"]?.GetValue<bool>() == true ? "\uE735" : "\uE734", "收藏", () => owner.Run(() => ToggleFavorite(favorite)));
            toolbar.Children.Add(favorite);
            // Every toolbar action goes through owner.Run rather than being awaited here.
            toolbar.Children.Add(Palette.Icon("\uE8C8", "复制", () => owner.Run(() => owner.CopyClip(clip))));
            toolbar.Children.Add(Palette.Icon("\uE74D", "删除", () => owner.Run(Delete)));
            if (uri is not null)
            {
                var open = new Button { Content = L10n.Text("在默认浏览器中打开") };
                open.Click += OpenBrowserLink;
                var web = new Button { Content = L10n.Text("网页预览") };
                web.Click += (_, _) => ToggleBrowser(web);
                toolbar.Children.Add(open);
                toolbar.Children.Add(web);
            }
            root.Children.Add(toolbar);

            // The reader: find bar, optional note, one selectable page, and the pager.
            foreach (var height in new[] { GridLength.Auto, GridLength.Auto, new GridLength(1, GridUnitType.Star), GridLength.Auto }) reader.RowDefinitions.Add(new RowDefinition { Height = height });
            var find = new StackPanel { Orientation = Orientation.Horizontal, Spacing = 8 };
            var query = new TextBox { PlaceholderText = L10n.Text("搜索全文"), Width = 260 };
            var next = new Button { Content = L10n.Text("查找下一个") };
            next.Click += (_, _) => Find(query.Text);
            find.Children.Add(query);
            find.Children.Add(next);
            reader.Children.Add(find);
            // The note appears only when the preview lacks the original text.
            if (!PreviewText.HasOriginalText(preview))
            {
                var note = Palette.Text(L10n.Text("文本预览（不保留原版式）"), 12);
                note.Foreground = Palette.Muted;
                Grid.SetRow(note, 1);
                reader.Children.Add(note);
            }
            ScrollViewer.SetVerticalScrollBarVisibility(page, ScrollBarVisibility.Auto);
            Grid.SetRow(page, 2);
            reader.Children.Add(page);
            // The pager is added only when there is more than one page.
            if (text.Count > 1)
            {
                var pager = new StackPanel { Orientation = Orientation.Horizontal, Spacing = 8, HorizontalAlignment = HorizontalAlignment.Right };
                var previous = new Button { Content = L10n.Text("上一页") };
                var following = new Button { Content = L10n.Text("下一页") };
                // Out-of-range indices are clamped by ShowPage, so pressing previous on the first
                // page stays on page 0.
                previous.Click += (_, _) => ShowPage(pageIndex - 1);
                following.Click += (_, _) => ShowPage(pageIndex + 1);
                pager.Children.Add(previous);
                pager.Children.Add(following);
                Grid.SetRow(pager, 3);
                reader.Children.Add(pager);
            }
            Grid.SetRow(reader, 1);
            root.Children.Add(reader);
            // The first page is filled in before the window is shown.
            ShowPage(0);

            window.Title = Str(clip, "title", Str(clip, "name", L10n.Text("预览")));
            window.Content = root;
            WindowAppearance.Apply(window);
            window.AppWindow.Resize(new SizeInt32(860, 680));
            window.Closed += (_, _) =>
            {
                // The reference check stops an older window that closes late from clearing the
                // reference to a newer preview.
                if (ReferenceEquals(owner.previewWindow, window)) owner.previewWindow = null;
                browser?.Close();
            };
        }

        void ShowPage(int index)
        {
            // Example: with 3 pages, index 5 becomes 2 and index -1 becomes 0.
            pageIndex = Math.Clamp(index, 0, text.Count - 1);
            page.Text = text.Page(pageIndex);
        }

        /// <summary>
        /// Searches on from after the last hit and shows the page that holds the next one.
        /// </summary>
        void Find(string query)
        {
            // With hits at 10 and 50, the first search finds 10 and the next starts at 11 and
            // finds 50; a miss stores -1, so the following search starts again from the beginning.
            var hit = text.Find(query, lastHit + 1);
            lastHit = hit;
            if (hit < 0) return;
            ShowPage(text.PageAt(hit));
            page.Focus(FocusState.Programmatic);
            // Selection offsets are relative to the page: a hit at 1,050 on a page starting at
            // 1,000 selects from 50.
            page.Select(hit - text.Start(pageIndex), query.Length);
        }

        Task PreviewAction() => Windows.System.Launcher.LaunchUriAsync(uri).AsTask();
    }
}

/*
 * Builds and drives the main window's horizontal clip history strip. ConfigureHistory wires the
 * list once. RenderHistory filters clips, feeds the result into the bound historyItems collection
 * and restores the selection, and the container callbacks turn each record into a card through
 * Card. Cards start thumbnail loads, which LoadThumbnail limits through the shared thumbnailWork
 * gate and discards when thumbnailEpoch changes or the account locks. Keyboard, wheel, menus and
 * group buttons lead back to copying, previewing, selection and RenderHistory.
 */
using System.Text.Json.Nodes;
using ClipRecord = System.Text.Json.Nodes.JsonObject;
using Windows.System;
using Microsoft.UI.Input;
using Microsoft.UI.Text;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Controls.Primitives;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Media;

namespace DalviNia;

public sealed partial class MainWindow : Window
{
    private void ConfigureHistory()
    {
        // The flag makes repeated calls harmless; without it every handler below would be attached
        // again and each event would run its handler twice.
        if (historyConfigured) return;
        historyConfigured = true;

        history.SelectionMode = ListViewSelectionMode.Single;
        history.IsItemClickEnabled = true;
        history.Background = Palette.White;
        history.ItemsSource = historyItems;
        history.ItemContainerTransitions = new();
        // The items panel is a horizontal stack that asks to keep the items currently in view in
        // place when the collection changes before them.
        history.ItemsPanel = (ItemsPanelTemplate)Microsoft.UI.Xaml.Markup.XamlReader.Load("""
            <ItemsPanelTemplate xmlns='http://schemas.microsoft.com/winfx/2006/xaml/presentation'>
            <ItemsStackPanel Orientation='Horizontal' ItemsUpdatingScrollMode='KeepItemsInView'/>
            </ItemsPanelTemplate>
            """);
        // The template is only an empty fixed-width Border; card content is placed into it in
        // ContainerContentChanging rather than through binding.
        history.ItemTemplate = (DataTemplate)Microsoft.UI.Xaml.Markup.XamlReader.Load("""
            <DataTemplate xmlns='http://schemas.microsoft.com/winfx/2006/xaml/presentation'>
              <Border Width='226' Margin='6,0,6,0'/>
            </DataTemplate>
            """);
        history.ItemContainerStyle = new(typeof(ListViewItem));
        history.ItemContainerStyle.Setters.Add(new Setter(Control.PaddingProperty, new Thickness(0)));
        history.ItemContainerStyle.Setters.Add(
            new Setter(Control.HorizontalContentAlignmentProperty, HorizontalAlignment.Stretch));
        ScrollViewer.SetHorizontalScrollMode(history, ScrollMode.Enabled);
        ScrollViewer.SetVerticalScrollMode(history, ScrollMode.Disabled);
        ScrollViewer.SetIsHorizontalRailEnabled(history, true);
        // Passing true registers the handler for handled events too, so it still runs after the
        // inner ScrollViewer has marked the wheel event handled.
        history.AddHandler(
            UIElement.PointerWheelChangedEvent,
            new PointerEventHandler(HistoryWheel), true);
        ScrollViewer.SetHorizontalScrollBarVisibility(
            history, ScrollBarVisibility.Hidden);
        ScrollViewer.SetVerticalScrollBarVisibility(
            history, ScrollBarVisibility.Disabled);
        history.ContainerContentChanging += (_, arguments) =>
        {
            if (arguments.InRecycleQueue) return;
            // If the template root already exists, the card is built at once; otherwise building
            // is deferred to an update callback, which checks recycling again because the
            // container may have been queued for reuse in between.
            if (arguments.ItemContainer.ContentTemplateRoot is Border recycled &&
                arguments.Item is ClipRecord item)
            {
                recycled.Child = Card(item);
                return;
            }

            arguments.RegisterUpdateCallback((_, next) =>
            {
                if (!next.InRecycleQueue && next.Item is ClipRecord updated &&
                    next.ItemContainer.ContentTemplateRoot is Border border)
                {
                    border.Child = Card(updated);
                }
            });
        };
        history.SelectionChanged += (_, _) =>
        {
            // Selection is kept as an id, not an object reference, so RenderHistory can find it
            // again among the items.
            if (history.SelectedItem is ClipRecord item) selectedClipId = Str(item, "id");
        };
        history.DoubleTapped += (_, _) =>
        {
            // Pressing a card selects it first, so a double tap copies the card that was tapped.
            if (history.SelectedItem is ClipRecord clip) Run(() => CopyClip(clip));
        };
    }

    private void RenderHistory(bool resetScroll = false)
    {
        // While locked, only the count label changes and the items already shown stay as they
        // were.
        if (!AccountReady)
        {
            countLabel.Text = L10n.Text("资料库已锁定");
            return;
        }
        var visible = clips.Where(c =>
            ClipPresentation.Matches(c, search.Text, activeGroup, activeKind)).ToList();
        countLabel.Text = L10n.Template("{0} 条记录", visible.Count);
        // The signature joins the filter inputs with the per-clip fields a card shows. If it
        // matches the previous render, the method returns early, and that also skips a requested
        // scroll reset and the footer update.
        var signature = search.Text + "|" + activeGroup + "|" + activeKind + "|" + string.Join(
            ";", visible.Select(c => Str(c, "id") + Str(c, "version") + Str(c, "favourite") +
                Str(c, "group") + Str(c, "localAvailable")));
        if (signature == historySignature) return;
        historySignature = signature;
        HistoryUpdates.Apply(historyItems, visible);
        // visibleClips is copied from historyItems after Apply, so Ctrl+number shortcuts index the
        // order the list actually shows.
        visibleClips = historyItems.ToList();
        // If the previously selected id is no longer visible, the first item is selected; an empty
        // list gives null.
        var selected = historyItems.FirstOrDefault(item => Str(item, "id") == selectedClipId) ??
            historyItems.FirstOrDefault();
        // Assigning only on a change avoids raising SelectionChanged needlessly.
        if (!ReferenceEquals(history.SelectedItem, selected)) history.SelectedItem = selected;
        if (resetScroll)
        {
            // The reset is queued on the dispatcher so it runs after the list has processed the
            // update, and it jumps without animation.
            DispatcherQueue.TryEnqueue(() =>
                FindScroll(history)?.ChangeView(0, null, null, true));
        }
        history.Footer = visible.Count == 0 ? EmptyState(false) : null;
    }


    private Border Card(ClipRecord clip)
    {
        var root = new Grid { Padding = new(16) };
        root.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
        root.RowDefinitions.Add(new RowDefinition { Height = new(1, GridUnitType.Star) });
        root.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
        var header = new Grid();
        header.ColumnDefinitions.Add(new ColumnDefinition
        {
            Width = new(1, GridUnitType.Star)
        });
        header.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
        var kind = Palette.Text(ClipPresentation.KindLabel(ClipPresentation.Kind(clip)), 11, true);
        kind.Foreground = Palette.Blue;
        header.Children.Add(kind);
        // A missing favourite field counts as not favourite.
        if (clip["favourite"]?.GetValue<bool>() == true)
        {
            var star = Palette.Text("★", 13);
            star.Foreground = new SolidColorBrush(Microsoft.UI.Colors.DarkOrange);
            Grid.SetColumn(star, 1);
            header.Children.Add(star);
        }
        root.Children.Add(header);
        // The title falls back from title to text to name, then to a localized placeholder.
        var title = Palette.Text(
            Str(clip, "title", Str(clip, "text", Str(clip, "name", L10n.Text("内容")))), 15);
        title.MaxLines = 6;
        title.TextTrimming = TextTrimming.CharacterEllipsis;
        title.Margin = new(0, 14, 0, 14);
        title.VerticalAlignment = VerticalAlignment.Center;
        Grid.SetRow(title, 1);
        root.Children.Add(title);
        var link = ClipPresentation.Link(clip);
        if (link is not null)
        {
            // Link clips replace the title with the host and the path plus query, separated by a
            // blank line.
            title.Text = link.Host + "\n\n" + link.PathAndQuery;
            title.FontSize = 16;
        }
        if (ClipPresentation.Kind(clip) == "image")
        {
            var preview = new Image
            {
                Stretch = Microsoft.UI.Xaml.Media.Stretch.Uniform,
                Margin = new(0, 12, 0, 12),
                MaxHeight = 150
            };
            // Image clips put the preview in row 1 and remove the title.
            Grid.SetRow(preview, 1); root.Children.Remove(title); root.Children.Add(preview);
            // Registers this Image as the newest target for the id, so a load started by an
            // earlier card for the same clip delivers to it.
            thumbnailTargets[Str(clip, "id")] = new(preview);
            // A cached thumbnail is set immediately; otherwise the load runs without being
            // awaited.
            if (thumbnails.TryGetValue(Str(clip, "id"), out var cached)) preview.Source = cached;
            else _ = LoadThumbnail(clip, preview);
        }
        var footer = new Grid
        {
            Padding = new(0, 10, 0, 0), BorderBrush = Palette.Border,
            BorderThickness = new(0, 1, 0, 0)
        };
        footer.ColumnDefinitions.Add(new ColumnDefinition
        {
            Width = new(1, GridUnitType.Star)
        });
        footer.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
        var size = Palette.Text(ClipPresentation.Size(clip), 10);
        size.Foreground = Palette.Muted; footer.Children.Add(size);
        var time = Palette.Text(ClipPresentation.Time(clip), 10);
        time.Foreground = Palette.Muted; Grid.SetColumn(time, 1); footer.Children.Add(time);
        Grid.SetRow(footer, 2); root.Children.Add(footer);
        var card = new Border
        {
            Background = Palette.White, BorderBrush = Palette.Border, BorderThickness = new(1),
            CornerRadius = new(16), Child = root, MinHeight = 210, ContextFlyout = ClipMenu(clip)
        };
        // Pressing anywhere on the card selects it.
        card.PointerPressed += (_, _) => history.SelectedItem = clip;
        return card;
    }


    private async Task LoadThumbnail(ClipRecord clip, Image target)
    {
        // The miss stamp includes version and localAvailable, so a failure is remembered only for
        // that state. For example, id "a", version "2" and localAvailable "false" give "a2false",
        // and a new version retries the load.
        var id = Str(clip, "id"); var stamp = id + Str(clip, "version") + Str(clip, "localAvailable");
        // The epoch is captured before waiting; if it changes in the meantime, the result is
        // thrown away.
        var generation = thumbnailEpoch;
        // Add returning false means a load for this id is already running.
        if (thumbnailMisses.Contains(stamp) || !loadingThumbnails.Add(id)) return;
        await thumbnailWork.WaitAsync();
        try
        {
            // The conditions are checked again after the wait, because the account may have locked
            // or the epoch may have moved while this call was queued.
            if (!AccountReady || generation != thumbnailEpoch) return;
            var result = await core.Call("imageThumbnail", new JsonObject { ["clipId"] = id });
            // A reply without bytes returns without recording a miss, so a later card build tries
            // again.
            if (result is not JsonObject payload || payload["bytes"] is null) return;
            // The base64 decode runs on the thread pool to keep it off the UI thread.
            var image = await DecodeImage(
                await Task.Run(() => Convert.FromBase64String(Str(payload, "bytes"))), 320);
            if (!AccountReady || generation != thumbnailEpoch) return;
            // At 128 entries, the key that Keys lists first is removed to make room.
            if (thumbnails.Count >= 128) thumbnails.Remove(thumbnails.Keys.First());
            thumbnails[id] = image;
            // A card rebuilt while this load ran registered a newer Image, which gets the result.
            (thumbnailTargets.TryGetValue(id, out var latest) && latest.TryGetTarget(out var shown) ? shown : target).Source = image;
        }
        catch
        {
            // Failures are recorded only for the current epoch, so errors caused by a reset do not
            // block later retries.
            if (generation == thumbnailEpoch) thumbnailMisses.Add(stamp);
        }
        finally { loadingThumbnails.Remove(id); thumbnailWork.Release(); }
    }


    private MenuFlyout ClipMenu(ClipRecord clip)
    {
        var menu = new MenuFlyout();
        var link = ClipPresentation.Link(clip);
        if (link is not null) MenuItem(menu, "在默认浏览器中打开", () =>
            Windows.System.Launcher.LaunchUriAsync(link));
        MenuItem(menu, "复制", () => Run(() => CopyClip(clip)));
        MenuItem(menu, "预览", () => Run(() => PreviewClip(clip)));
        // The favourite label and the new value both come from the record as it was when the menu
        // was built, and the value is the inverse of that state.
        MenuItem(menu, clip["favourite"]?.GetValue<bool>() == true ? "取消收藏" : "收藏",
            () => Run(() => Action("favourite", new JsonObject
            {
                ["clipId"] = Str(clip, "id"),
                ["value"] = clip["favourite"]?.GetValue<bool>() != true
            })));
        MenuItem(menu, "移到分组…", () => Run(() => MoveClip(clip)));
        MenuItem(menu, "导出…", () => Run(() => ExportClip(clip)));
        MenuItem(menu, "分享", () => Run(() => Share(clip)));
        menu.Items.Add(new MenuFlyoutSeparator());
        MenuItem(menu, "删除…", () => Run(() => DeleteClip(clip)));
        TrackMenu(menu);
        return menu;
    }


    private void MenuItem(MenuFlyout menu, string text, Action action)
    {
        // The menu text is used as a localization key.
        var item = new MenuFlyoutItem { Text = L10n.Text(text) };
        item.Click += (_, _) => action(); menu.Items.Add(item);
    }


    private void TrackMenu(MenuFlyout menu)
    {
        // Shell.MenuOpen is true only between the menu's Opening and Closed events.
        menu.Opening += (_, _) => Shell.MenuOpen = true;
        menu.Closed += (_, _) => Shell.MenuOpen = false;
    }


    private void GroupButton(string title, string value, bool translate = true)
    {
        // The active group is drawn bold and blue with a blue underline; other groups get a white
        // underline of the same thickness, so every button has the same height.
        var text = Palette.Text(translate ? L10n.Text(title) : title, 13, activeGroup == value);
        text.Foreground = activeGroup == value ? Palette.Blue : Palette.Muted;
        var button = new Button
        {
            Background = Palette.White, BorderThickness = new(0), Padding = new(0),
            Content = new Border
            {
                Child = text, Padding = new(12, 13, 12, 13),
                BorderBrush = activeGroup == value ? Palette.Blue : Palette.White,
                BorderThickness = new(0, 0, 0, 2)
            }
        };
        button.Click += (_, _) =>
        { activeGroup = value; UpdateGroups(); RenderHistory(true); };
        groupStrip.Children.Add(button);
    }


    private FrameworkElement EmptyState(bool locked)
    {
        var panel = new StackPanel { Spacing = 12, VerticalAlignment = VerticalAlignment.Center, HorizontalAlignment = HorizontalAlignment.Center, MaxWidth = 400 };
        // The heading chooses between locked, no match (search text or group filter active) and an
        // empty history; activeKind plays no part in this choice.
        panel.Children.Add(Palette.Text(L10n.Text(locked ? "你的剪贴板已安全锁定" : search.Text.Length > 0 || activeGroup.Length > 0 ? "没有找到匹配记录" : "留住每一次灵感"), 20, true));
        panel.Children.Add(Palette.Text(L10n.Text(locked ? "解锁后查看记录并继续同步" : "开启采集后复制一段文字，或从这里添加内容。"), 13));
        panel.Children.Add(Button(L10n.Text(locked ? "登录 Clipper" : "添加文字"), locked ? Connect : AddText));
        return panel;
    }


    private void FilterChanged(object sender, TextChangedEventArgs args) => RenderHistory(true);


    private void UpdateSyncIndicator()
    {
        // A temporary notice stays until noticeUntil passes, and only then is it replaced by the
        // status text.
        if (DateTime.UtcNow >= noticeUntil)
            state.Text = L10n.Text(Str(status, "status", L10n.Text("等待云端连接")));
        syncLabel.Text = state.Text;
        var active = syncing || status["status"]?.ToString() == "正在同步";
        // syncAnimationRunning tracks the storyboard, so Begin and Stop are called only when the
        // state changes.
        if (active && !syncAnimationRunning) syncStoryboard.Begin();
        else if (!active && syncAnimationRunning) syncStoryboard.Stop();
        syncAnimationRunning = active;
    }


    private void PanelKeyDown(object sender, KeyRoutedEventArgs e)
    {
        // Escape closes the preview first, otherwise the search box, otherwise the panel.
        if (e.Key == VirtualKey.Escape)
        {
            if (previewWindow is not null) previewWindow.Close();
            else if (search.Visibility == Visibility.Visible) ToggleSearch(); else Shell.HidePanel(true);
            e.Handled = true; return;
        }
        // This check comes before the focus check, so it works while typing. Ctrl+3 gives index 2,
        // and an index beyond the visible clips is ignored but still marked handled.
        if (WindowsShell.ControlDown && e.Key is >= VirtualKey.Number1 and <= VirtualKey.Number9)
        {
            var index = e.Key - VirtualKey.Number1;
            if (index < visibleClips.Count) Run(() => CopyClip(visibleClips[index]));
            e.Handled = true; return;
        }
        // The remaining keys are left to text inputs and buttons when one of them has focus.
        if (FocusManager.GetFocusedElement(body.XamlRoot) is TextBox or PasswordBox
            or RichEditBox or ButtonBase) return;
        if (e.Key is VirtualKey.Left or VirtualKey.Right)
        {
            // The index is clamped to the visible range. For example, -1 (nothing selected) plus
            // Right gives 0, and Left at 0 stays at 0.
            history.SelectedIndex = Math.Clamp(
                history.SelectedIndex + (e.Key == VirtualKey.Right ? 1 : -1), 0,
                Math.Max(0, visibleClips.Count - 1));
            if (history.SelectedItem is not null) history.ScrollIntoView(history.SelectedItem);
            e.Handled = true;
        }
        if (history.SelectedItem is ClipRecord clip && e.Key is VirtualKey.Enter or VirtualKey.Space)
        {
            // Enter copies the selected clip and Space previews it.
            Run(() => e.Key == VirtualKey.Enter ? CopyClip(clip) : PreviewClip(clip));
            e.Handled = true;
        }
    }


    private void HistoryWheel(object sender, PointerRoutedEventArgs e)
    {
        var pointer = e.GetCurrentPoint(history);
        // Horizontal wheels keep their default behaviour.
        if (pointer.Properties.IsHorizontalMouseWheel) return;
        var scrollViewer = FindScroll(history);
        if (scrollViewer is null || scrollViewer.ScrollableWidth <= 0) return;
        // The vertical delta becomes a horizontal offset clamped to the scrollable width. For
        // example, an offset of 500 with a delta of 120 gives 500 - 216 = 284, so turning the
        // wheel up moves left.
        scrollViewer.ChangeView(Math.Clamp(
            scrollViewer.HorizontalOffset - pointer.Properties.MouseWheelDelta * 1.8, 0,
            scrollViewer.ScrollableWidth), null, null,
            true);
        e.Handled = true;
    }
}

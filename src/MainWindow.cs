/*
 * Builds and rebuilds the main clip panel and runs the review-then-save flow for imported items.
 * Render clears the body grid and lays out four rows: a header with search and action icons, a
 * group strip with a type filter, the history area or an empty state, and a footer with count,
 * status and key hints. Elements that outlive each Render (search, groupStrip, history, state,
 * countLabel, syncGlyph) are detached from their old parents before being placed again.
 * ReviewImports previews items in a dialog, saves them as one ImportBatch, and then offers retries
 * until every item is complete or the user stops.
 */
using Microsoft.UI;
using Microsoft.UI.Dispatching;
using Microsoft.UI.Windowing;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Media.Animation;
using Microsoft.UI.Xaml.Media.Imaging;
using Microsoft.Windows.AppLifecycle;
using System.Runtime.InteropServices;
using System.Text.Json;
using System.Text.Json.Nodes;
using H.NotifyIcon;
using Windows.Graphics;
using WinRT.Interop;
using WinUIEx;
namespace DalviNia;
public sealed partial class MainWindow : Window
{
    /// <summary>
    /// Index 0 and no selection (-1) both give an empty group; index 2 gives that entry's text.
    /// </summary>
    string ChosenGroup(ComboBox groups) => groups.SelectedIndex > 0 ? groups.SelectedItem?.ToString() ?? "" : "";// Only accepts a sentinel when the user deliberately chose no group
    async Task ReviewImports(IReadOnlyList<ImportItem> items) // Keeps unsupported and failed items visible while guaranteeing one server save per batch
    {
        StackPanel review = new() { Spacing = 16, MinWidth = 400 }; review.Children.Add(Palette.Text(L10n.Text("确认保存后才会加入资料库，取消不会保存此内容。"), 13, false));
        foreach (var i in items)
        {
            review.Children.Add(Palette.Text(i.Name, 15, true));
            // Folders and paths that no longer exist show only their name, with no size or
            // preview.
            if (!i.Folder && File.Exists(i.Path))
            {
                // ClipPresentation.Size reads a "size" key, so the file length is wrapped in a
                // JsonObject to reuse that formatter.
                review.Children.Add(Palette.Text(ClipPresentation.Size(new JsonObject { ["size"] = new FileInfo(i.Path).Length }), 12, false));
                // Previews only these extensions and files up to 26,214,400 bytes (25 × 1024 ×
                // 1024). A decode failure swaps in a note, and the item stays in the batch.
                if (new[] { ".png", ".jpg", ".jpeg", ".webp", ".bmp" }.Contains(Path.GetExtension(i.Path).ToLowerInvariant()) && new FileInfo(i.Path).Length <= 26_214_400)
                    try { review.Children.Add(new Image { Source = await DecodeImage(await File.ReadAllBytesAsync(i.Path), 600), MaxHeight = 220, Stretch = Microsoft.UI.Xaml.Media.Stretch.Uniform }); } catch { review.Children.Add(Palette.Text(L10n.Text("预览不可用，仍可作为文件导入"), 12, false)); }
            }
        }
        // The group picker is the last child, below every item.
        ComboBox groups = ImportGroups(); review.Children.Add(groups);
        // Any result other than the primary button returns with nothing saved.
        if (await Dialog(L10n.Text("保存前预览"), new ScrollViewer { Content = review, MaxHeight = 500 }, L10n.Text("保存")) != ContentDialogResult.Primary) return;
        var batch = new ImportBatch(items, ChosenGroup(groups));
        // Refresh runs after each save so successes appear even if later retries are declined.
        await batch.Save(core.Call); await Refresh();
        // Each pass lists every item with a check or warning mark and shows the error text for
        // incomplete ones. The primary button calls Save again on the same batch, and any other
        // choice returns.
        while (batch.Items.Any(x => !x.Complete))
        {
            var result = new StackPanel { Spacing = 14 }; foreach (var i in batch.Items) { result.Children.Add(Palette.Text((i.Complete ? "✓ " : "! ") + i.Name, 14, true)); if (!i.Complete) result.Children.Add(Palette.Text(L10n.Error(i.Error), 12, false)); }
            if (await Dialog(L10n.Text("操作结果"), new ScrollViewer { Content = result, MaxHeight = 480 }, L10n.Text("重试失败项目")) != ContentDialogResult.Primary) return;
            await batch.Save(core.Call); await Refresh();
        }
        // Reached only once every item in the batch is complete.
        SetNotice(L10n.Text("已完成"));
    }
    void Render()
    {
        // These elements persist across renders, and a XAML element can have only one parent, so
        // each is removed from its previous container before being added again.
        renderedGroups = status["groups"]?.ToJsonString() ?? "";Detach(search);Detach(groupStrip);Detach(history);Detach(state); Detach(countLabel);
        // Rows: header, group strip, star-sized content, footer.
        body.Children.Clear(); body.RowDefinitions.Clear(); foreach (var height in new[] { GridLength.Auto, GridLength.Auto, new GridLength(1, GridUnitType.Star), GridLength.Auto }) body.RowDefinitions.Add(new RowDefinition { Height = height });

        var header = new Grid { Padding = new Thickness(22, 14, 22, 14), ColumnSpacing = 12 };
        // Columns: logo, brand text, star-sized search field, icon row.
        foreach (var width in new[] { GridLength.Auto, GridLength.Auto, new GridLength(1, GridUnitType.Star), GridLength.Auto }) header.ColumnDefinitions.Add(new ColumnDefinition { Width = width });
        header.Children.Add(new Image{Width=30,Height=30,Source=new BitmapImage(new Uri(Path.Combine(AppContext.BaseDirectory,"Assets","CliperBrand.png")))});
        var brand = Palette.Text("Clipper", 16, true); brand.VerticalAlignment = VerticalAlignment.Center; Grid.SetColumn(brand, 1); header.Children.Add(brand);
        search.Visibility = searchVisible ? Visibility.Visible : Visibility.Collapsed;
        // Keeps a compact central field that expands only within the stable header; no clip or board content may be collected by this input
        search.MinWidth = 100; search.MaxWidth = 380; search.HorizontalAlignment = HorizontalAlignment.Stretch; search.Width = double.NaN;
        search.CornerRadius = new CornerRadius(11); search.Background = Palette.Soft; search.BorderThickness = new Thickness(0);
        search.Padding = new Thickness(12, 9, 12, 9); search.Margin = new Thickness(12, 0, 0, 0);
        // Removing the handler before adding it keeps repeated renders from stacking FilterChanged
        // subscriptions.
        search.TextChanged -= FilterChanged; search.TextChanged += FilterChanged; Grid.SetColumn(search, 2); header.Children.Add(search);
        var icons = new StackPanel { Orientation = Orientation.Horizontal, Spacing = 5 }; Grid.SetColumn(icons, 3); header.Children.Add(icons);
        Detach(syncGlyph);
        // Rotates the glyph about its centre (0.5, 0.5) so the spinner turns in place.
        syncGlyph.RenderTransform = syncRotation;
        syncGlyph.RenderTransformOrigin = new Windows.Foundation.Point(.5, .5);
        // The storyboard survives renders, so its single forever-repeating 0→360° one-second
        // animation is created only on the first pass.
        if (syncStoryboard.Children.Count == 0)
        {
            var animation = new DoubleAnimation { From = 0, To = 360, Duration = new Duration(TimeSpan.FromSeconds(1)), RepeatBehavior = RepeatBehavior.Forever, EnableDependentAnimation = true };
            Storyboard.SetTarget(animation, syncRotation); Storyboard.SetTargetProperty(animation, "Angle"); syncStoryboard.Children.Add(animation);
        }
        icons.Children.Add(Palette.Icon("\uE721", "搜索", ToggleSearch));
        // Keeps one stable refresh action, swapping arrow, spinner, and check marks without transient toolbar buttons
        var sync = Palette.Icon("\uE72C", "立即同步", () => Run(SyncNow));
        // Sync stays disabled until AccountReady.
        sync.Content = syncGlyph; sync.IsEnabled = AccountReady;
        icons.Children.Add(sync);
        var pin = Palette.Icon("\uE718", "固定工具栏", () => { });
        // Each click flips Preferences.Pinned, saves it, and restyles the button: Soft background
        // when pinned, White otherwise.
        pin.Click += (_, _) => { Preferences.Pinned = !Preferences.Pinned; Preferences.Save(); pin.Foreground = Palette.Blue; pin.Background = Preferences.Pinned ? Palette.Soft : Palette.White; };
        pin.Foreground = Palette.Blue; pin.Background = Preferences.Pinned ? Palette.Soft : Palette.White; icons.Children.Add(pin);

        // The button's own action is a no-op; it works only through its Flyout.
        var add = Palette.Icon("\uE710", "添加", () => { });
        var addMenu = new MenuFlyout();
        MenuItem(addMenu, "添加文字…", () => Run(AddText));
        MenuItem(addMenu, "导入文件…", () => Run(ImportFile));
        MenuItem(addMenu, "导入文件夹…", () => Run(ImportFolder));
        addMenu.Items.Add(new MenuFlyoutSeparator());
        // The label depends on config.captureEnabled being exactly true, so a missing or
        // non-object config is treated as capture off.
        MenuItem(addMenu, status["config"] is JsonObject config && config["captureEnabled"]?.GetValue<bool>() == true ? "暂停采集" : "启用采集", () => Run(ToggleCapture));
        TrackMenu(addMenu);
        add.Flyout = addMenu;
        add.IsEnabled = AccountReady;
        icons.Children.Add(add);
        icons.Children.Add(Palette.Icon("\uE713", "设置", OpenSettings));

        body.Children.Add(header);
        var groupsPanel = new Grid { Padding = new Thickness(22, 0, 22, 0), BorderBrush = Palette.Border, BorderThickness = new Thickness(0, 1, 0, 1) };
        groupsPanel.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
        groupsPanel.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
        Grid.SetRow(groupsPanel, 1); body.Children.Add(groupsPanel);
        // UpdateGroups refills groupStrip before it goes into a horizontal-only ScrollViewer with
        // the bar hidden.
        UpdateGroups(); groupsPanel.Children.Add(new ScrollViewer { Content = groupStrip, HorizontalScrollBarVisibility = ScrollBarVisibility.Hidden, VerticalScrollBarVisibility = ScrollBarVisibility.Disabled });
        // Declared null first so the kind menu's handlers can capture it before it is created.
        Button? filter = null;
        var kindMenu = new MenuFlyout();
        foreach (var kind in new[] { "", "text", "link", "image", "file", "folder", "code", "svg" })
        {
            // Each handler captures its own copy of the kind; the empty string means all types.
            var selected = kind;
            MenuItem(kindMenu, kind == "" ? "全部类型" : ClipPresentation.KindLabel(kind), () =>
                { activeKind = selected; if (filter != null) { filter.Foreground = Palette.Blue; ToolTipService.SetToolTip(filter, selected == "" ? L10n.Text("全部类型") : ClipPresentation.KindLabel(selected)); } RenderHistory(true); });
        }
        TrackMenu(kindMenu);
        filter = Palette.Icon("\uE71C", "筛选", () => { });
        filter.Flyout = kindMenu;
        Microsoft.UI.Xaml.Automation.AutomationProperties.SetAutomationId(filter, "library-filter");
        // Keeps All first and opens the existing Flyout; it filters the current server query and syncs no typed text
        Grid.SetColumn(filter, 1); groupsPanel.Children.Add(filter);

        var content = new Grid { Padding = new Thickness(6, 10, 6, 10) }; Grid.SetRow(content, 2); body.Children.Add(content);
        // Without a ready account the content row shows only the empty state, with no history or
        // pagers.
        if (!AccountReady) content.Children.Add(EmptyState(true));
        else { ConfigureHistory(); content.Children.Add(history);
        // Exposes accessible pagers beside the wrapping library; keyboard and screen reader users can page late cards without nested-scroll traps
        var prev = Palette.Icon("\uE76B", "向左翻一屏", () => Page(-1)); prev.VerticalAlignment = VerticalAlignment.Center; prev.HorizontalAlignment = HorizontalAlignment.Left; prev.Background = Palette.White; content.Children.Add(prev);
        // Both pagers share the history's grid cell, aligned to the left and right edges over it;
        // they move by -1 and +1 pages.
        var next = Palette.Icon("\uE76C", "向右翻一屏", () => Page(1)); next.VerticalAlignment = VerticalAlignment.Center; next.HorizontalAlignment = HorizontalAlignment.Right; next.Background = Palette.White; content.Children.Add(next); }

        var footer = new Grid { Padding = new Thickness(22, 10, 22, 10), ColumnSpacing = 14, BorderBrush = Palette.Border, BorderThickness = new Thickness(0, 1, 0, 0) };
        // Columns: count label, star-sized status text, key hints.
        foreach (var width in new[] { GridLength.Auto, new GridLength(1, GridUnitType.Star), GridLength.Auto }) footer.ColumnDefinitions.Add(new ColumnDefinition { Width = width });
        Grid.SetRow(footer, 3); body.Children.Add(footer);
        // Status text is clipped to one line with an ellipsis so long messages don't grow the
        // footer.
        footer.Children.Add(countLabel); Grid.SetColumn(state, 1); state.FontSize = 11; state.Foreground = Palette.Muted; state.TextTrimming = TextTrimming.CharacterEllipsis; state.MaxLines = 1; footer.Children.Add(state);
        var hints = Palette.Text(L10n.Text("← → 选择   空格预览   Enter 复制   Esc 收起"), 11, false); hints.Foreground = Palette.Muted; Grid.SetColumn(hints, 2); footer.Children.Add(hints);

        // Listens on the fully populated panel so focus inside SearchBox cannot be captured by the ListView/item shortcut path
        body.RemoveHandler(UIElement.KeyDownEvent, new KeyEventHandler(PanelKeyDown)); body.AddHandler(UIElement.KeyDownEvent, new KeyEventHandler(PanelKeyDown), true);
        // Cleared so the RenderHistory call that follows starts from an empty signature against
        // the freshly built layout.
        historySignature = "";
        RenderHistory(false);UpdateSyncIndicator();
    }
    void UpdateGroups()
    {
        // Records the groups JSON the strip was built from.
        renderedGroups=status["groups"]?.ToJsonString() ?? "";
        // Two fixed buttons come first, keyed by an empty string and by the star.
        groupStrip.Children.Clear(); GroupButton("最近", "", true); GroupButton("收藏", "★", true);
        // A missing or non-array groups value yields no buttons, and null or empty names are
        // skipped.
        foreach (var name in (status["groups"] as JsonArray ?? []).Select(x => x?.ToString() ?? "").Where(x => x.Length > 0)) GroupButton(name, name, false);
        // The trailing button calls MoveClip with null.
        groupStrip.Children.Add(Palette.Icon("\uE710", "创建分组", () => Run(() => MoveClip(null))));
    }
    static void Detach(FrameworkElement element)
    {
        // Parents of other types are left untouched, and an element with no parent is a no-op.
        if (element.Parent is Panel parent) parent.Children.Remove(element);
        else if (element.Parent is ScrollViewer scrollViewer) scrollViewer.Content = null;
        else if (element.Parent is ContentControl control) control.Content = null;
    }
}

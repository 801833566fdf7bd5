/*
 * Settings window tied to MainWindow. Load copies owner.Status's config and the local Preferences
 * into the controls while the loading flag is set, so their change handlers do not write the
 * values back. Account settings are saved through Save into owner.Execute and SaveConfig;
 * device-only preferences are saved directly with Preferences.Save. The window reloads on
 * owner.StateChanged and, on close, unsubscribes and calls SettingsClosed. Action buttons built by
 * Operation run through owner.Execute.
 */
namespace DalviNia;

using System.Text.Json.Nodes;
using System.Threading.Tasks;
using WinUIEx;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Windows.Graphics;
using Orientation = Microsoft.UI.Xaml.Controls.Orientation;
using ScrollBarVisibility = Microsoft.UI.Xaml.Controls.ScrollBarVisibility;

internal sealed class SettingsWindow : Window
{
    /// <summary>
    /// Indexes match the retention items: 0 is the keep-forever entry, followed by 7, 30 and 90
    /// days.
    /// </summary>
    private static readonly int[] Periods = [0, 7, 30, 90];
    /// <summary>
    /// Indexes match the language items, with "" meaning follow the system.
    /// </summary>
    private static readonly string[] Languages = ["", "zh-Hans", "en"];
    private readonly MainWindow owner;
    private readonly TextBlock email = Palette.Text("", 14, true);
    private readonly TextBlock service = Palette.Text("", 13, false);
    private readonly ToggleSwitch capture = new() { Header = L10n.Text("采集") };
    private readonly ToggleSwitch paste = new() { Header = L10n.Text("复制后自动粘贴") };
    private readonly ComboBox retention = new() { Header = L10n.Text("历史保留"), MinWidth = 200 };
    private readonly Slider height = new() { Header = L10n.Text("面板高度"), Minimum = 400, Maximum = 760, StepFrequency = 10 };
    private readonly ComboBox language = new() { Header = L10n.Text("语言"), MinWidth = 200 };
    private readonly ToggleSwitch speech = new() { Header = L10n.Text("错误语音播报") };
    // Set while Load writes the controls, so their change events do not save the values back.
    private bool loading;

    public SettingsWindow(MainWindow owner)
    {
        this.owner = owner;
        Title = L10n.Text("设置");
        retention.Items.Add(L10n.Text("永久保留"));
        // Skip(1) because 0 already has its own keep-forever label.
        foreach (var days in Periods.Skip(1)) retention.Items.Add(L10n.Template("{0} 天", days));
        language.Items.Add(L10n.Text("跟随系统"));
        language.Items.Add(L10n.Text("简体中文"));
        language.Items.Add("English");
        capture.Toggled += (_, _) => Save("captureEnabled", capture.IsOn);
        paste.Toggled += (_, _) => Save("directPaste", paste.IsOn);
        retention.SelectionChanged += (_, _) =>
        {
            // SelectedIndex is -1 when the stored value is not in Periods, so nothing is saved in
            // that case.
            if (retention.SelectedIndex >= 0) Save("retentionDays", Periods[retention.SelectedIndex]);
        };
        // Set before ValueChanged is attached, so the initial value does not trigger
        // SetPanelHeight.
        height.Value = owner.Preferences.PanelHeight;
        height.ValueChanged += (_, e) =>
        {
            if (!loading) owner.SetPanelHeight(e.NewValue);
        };
        language.SelectionChanged += (_, _) =>
        {
            if (loading || language.SelectedIndex < 0) return;
            // The selected index maps straight into Languages.
            owner.Preferences.Language = Languages[language.SelectedIndex];
            owner.Preferences.Save();
            // Applied right away, without a restart.
            WindowsLanguage.Apply(owner.Preferences.Language);
        };
        speech.Toggled += (_, _) =>
        {
            if (loading) return;
            owner.Preferences.ErrorSpeech = speech.IsOn;
            owner.Preferences.Save();
        };
        Button signOut = new() { Content = L10n.Text("退出登录") };
        signOut.Click += async (_, _) =>
        {
            await owner.Execute(() => owner.CallCore("disconnect"));
            // Refreshed after Execute returns, since a background refresh is skipped while an
            // operation is running.
            owner.RefreshInBackground();
        };
        Button login = new() { Content = L10n.Text("登录 Clipper") };
        login.Click += (_, _) => owner.ShowLogin(true);
        StackPanel account = new() { Orientation = Orientation.Horizontal, Spacing = 8 };
        account.Children.Add(Operation("立即同步", owner.SyncNow));
        account.Children.Add(login);
        account.Children.Add(signOut);
        StackPanel form = new() { Spacing = 16, Margin = new Thickness(32), MaxWidth = 520, HorizontalAlignment = HorizontalAlignment.Left };
        form.Children.Add(Palette.Text(L10n.Text("账户"), 20, true));
        foreach (UIElement item in new UIElement[] { email, service, account, capture, paste, retention, height, language, Palette.Text(L10n.Text("语言切换立即生效；跟随系统时，其他语言默认使用英文。"), 12, false), speech })
        {
            form.Children.Add(item);
        }
        form.Children.Add(Palette.Text(L10n.Text("账户与设备"), 20, true));
        form.Children.Add(Operation("管理授权设备", owner.ShowDevices));
        form.Children.Add(Operation("授权与恢复", owner.ShowAuthorization));
        form.Children.Add(Operation("扫描授权二维码", owner.ScanAuthorization));
        form.Children.Add(Operation("导出恢复文件…", owner.ExportRecoveryFile));
        form.Children.Add(Operation("导入恢复文件…", owner.ImportRecoveryAsync));
        form.Children.Add(Operation("删除 Clipper 账户", owner.DeleteAccount));
        Content = new ScrollViewer { Content = form, Background = Palette.White, VerticalScrollBarVisibility = ScrollBarVisibility.Auto };
        // Filled once here; later status changes reload through StateChanged.
        Load();
        owner.StateChanged += Load;
        Closed += (_, _) =>
        {
            // Unsubscribing keeps the owner from holding and reloading a closed window.
            owner.StateChanged -= Load;
            owner.SettingsClosed();
        };
        WindowAppearance.Apply(this);
        AppWindow.Resize(new SizeInt32(600, 760));
        this.CenterOnScreen();
    }

    private Button Operation(string key, Func<Task> operation)
    {
        Button button = new() { Content = L10n.Text(key) };
        button.Click += async (_, _) => await owner.Execute(operation);
        return button;
    }

    private void Save(string key, JsonNode value)
    {
        // The returned task is discarded; the click does not wait for the save.
        if (!loading) _ = owner.Execute(() => owner.SaveConfig(new JsonObject { [key] = value }));
    }

    private void Load()
    {
        loading = true;
        try
        {
            // A missing config becomes an empty object, so each control gets its default.
            var config = owner.Status["config"] as JsonObject ?? [];
            email.Text = config["email"]?.ToString() ?? "";
            // The last error, if any, is added on a new line under the status.
            service.Text = L10n.ServiceStatus(owner.Status["status"]?.ToString() ?? "") + (owner.LastError.Length > 0 ? "\n" + owner.LastError : "");
            capture.IsOn = SettingsValues.Boolean(config, "captureEnabled");
            paste.IsOn = SettingsValues.Boolean(config, "directPaste");
            // An unknown retention value gives -1, which leaves no item selected.
            retention.SelectedIndex = Array.IndexOf(Periods, SettingsValues.RetentionDays(config));
            // Max(0) makes an unknown stored language show as follow system.
            language.SelectedIndex = Math.Max(0, Array.IndexOf(Languages, owner.Preferences.Language));
            speech.IsOn = owner.Preferences.ErrorSpeech;
        }
        finally
        {
            // In finally, so an exception during Load cannot leave every change handler disabled.
            loading = false;
        }
    }
}

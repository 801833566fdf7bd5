/*
 * Runs the main window's work against the core and keeps its state in step with the core. Every
 * UI-triggered operation goes through Run, which takes the `operations` semaphore so one operation
 * runs at a time, sets `busy`, and turns exceptions into a localized error notice. Refresh pulls
 * status and the clip list from the core, tries a stored-passphrase unlock once, and applies
 * first-run defaults per vault. It then re-renders and decides whether the login window or the
 * panel should show. A two-second timer drives Refresh, and closing the window waits on the
 * semaphore before disposing the core.
 */
using System.Text.Json.Nodes;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Media;

namespace DalviNia;

public sealed partial class MainWindow : Window
{
    /// <summary>
    /// Scrolls the history sideways by 85% of the viewport per step, clamped at 0; for example,
    /// offset 100, viewport 400 and direction -1 give 100 - 340 = -240, so it scrolls to 0.
    /// </summary>
    private void Page(int direction)
    {
        var scroll = FindScroll(history);
        if (scroll is not null) scroll.ChangeView(Math.Max(0, scroll.HorizontalOffset + direction * scroll.ViewportWidth * 0.85), null, null);
    }

    /// <summary>
    /// Depth-first search that checks the root itself first and returns the first ScrollViewer
    /// found, or null if the subtree has none.
    /// </summary>
    private static ScrollViewer? FindScroll(DependencyObject root)
    {
        if (root is ScrollViewer scroll) return scroll;
        for (var i = 0; i < VisualTreeHelper.GetChildrenCount(root); i++)
            if (FindScroll(VisualTreeHelper.GetChild(root, i)) is { } found) return found;
        return null;
    }

    internal WindowsShell Shell { get; }
    internal Grid Root => shellRoot;
    internal bool DialogOpen => dialogDepth > 0;
    internal event Action? StateChanged;
    internal JsonObject Status => status;
    internal string LastError => error.Text;
    /// <summary>
    /// The first visible window in the order login, settings, preview becomes the dialog owner,
    /// falling back to the main window, so dialogs attach to whichever window the user is looking
    /// at.
    /// </summary>
    internal Window DialogOwner => loginWindow?.AppWindow.IsVisible == true ? loginWindow : settingsWindow?.AppWindow.IsVisible == true ? settingsWindow : previewWindow?.AppWindow.IsVisible == true ? previewWindow : this;
    internal XamlRoot DialogRoot => DialogOwner.Content.XamlRoot;

    public MainWindow()
    {
        UiDiagnostics.Stage("main-constructor-entered");
        Title = "Clipper";
        viewport.Content = body;
        shellRoot.Children.Add(new Border { Background = Palette.White, BorderBrush = Palette.Border, BorderThickness = new Thickness(1), CornerRadius = new CornerRadius(20), Child = viewport });
        Content = shellRoot;
        Shell = new WindowsShell(this);
        UiDiagnostics.Stage("after-shell-initialize");
        refreshTimer = DispatcherQueue.CreateTimer();
        refreshTimer.Interval = TimeSpan.FromSeconds(2);
        // Ticks are skipped while an operation is busy or the window is closed, so polling does
        // not pile up behind a slow call.
        refreshTimer.Tick += async (_, _) =>
        {
            if (!busy && !closed) await Run(Refresh);
        };
        refreshTimer.Start();
        Closed += async (_, _) =>
        {
            closed = true;
            refreshTimer.Stop();
            Shell.Dispose();
            speaker.Dispose();
            settingsWindow?.Close();
            loginWindow?.Close();
            previewWindow?.Close();
            ClearPreviews();
            // The operation already running is awaited so it never calls the disposed core.
            await operations.WaitAsync();
            // Disposal happens while holding the semaphore, and Run rechecks `closed` after
            // acquiring it, so operations still waiting return without touching the core.
            await core.DisposeAsync();
            operations.Release();
        };
        // Startup refreshes first, then opens settings when launched with --settings, otherwise
        // the panel if the account is ready, else the login window.
        _ = Run(async () =>
        {
            await Refresh();
            if (Environment.GetCommandLineArgs().Contains("--settings")) OpenSettings();
            else if (AccountReady) Shell.ShowPanel();
            else ShowLogin();
        });
    }

    internal Task Execute(Func<Task> operation) => Run(operation);

    private async Task Run(Func<Task> operation)
    {
        if (closed) return;
        await operations.WaitAsync();
        try
        {
            // Checked again because the window may have closed while this call waited for the
            // semaphore.
            if (closed) return;
            busy = true;
            error.Text = "";
            try
            {
                await operation();
            }
            catch (Exception ex)
            {
                // Bridge errors skip diagnostics. Those carrying a payload still get their
                // recovery data saved and a refresh, and a refresh failure is swallowed so the
                // original message is what gets reported.
                if (ex is not BridgeException) UiDiagnostics.Record("main-operation", ex);
                if (ex is BridgeException bridge && bridge.Payload is not null)
                {
                    await SaveRecovery(bridge.Payload);
                    try { await Refresh(); } catch { }
                }
                error.Text = L10n.Error(ex.Message);
                SetNotice(error.Text);
                // The error is spoken only when the preference is on and the current dialog owner
                // window is visible.
                if (Preferences.ErrorSpeech && DialogOwner.AppWindow.IsVisible) speaker.Say(error.Text);
            }
        }
        finally
        {
            // StateChanged fires after the semaphore is released and `busy` is cleared, so
            // listeners see the idle state.
            busy = false;
            operations.Release();
            StateChanged?.Invoke();
        }
    }

    internal Task<JsonNode?> CallCore(string action, JsonObject? args = null) => core.Call(action, args);
    internal Task RefreshData() => Refresh();
    internal void RefreshInBackground()
    {
        if (!busy && !closed) _ = Run(Refresh);
    }
    internal void SetPanelHeight(double height) => Shell.SetPanelHeight(height);
    internal async Task SyncNow()
    {
        // The `syncing` flag drops overlapping sync requests, and the finally block resets it and
        // the indicator even when the sync call throws.
        if (syncing) return;
        syncing = true;
        UpdateSyncIndicator();
        try { await Action("sync"); } finally { syncing = false; UpdateSyncIndicator(); }
    }

    internal bool CanUnlock => (status["exists"]?.GetValue<bool>() ?? false) && DeviceSecret.Read() is not null;
    internal async Task UnlockDevice()
    {
        // Without a stored device secret this fails before calling the core, and an unlock that
        // leaves the account unready also throws, so the panel only opens once the account is
        // ready.
        var passphrase = DeviceSecret.Read() ?? throw new IOException(L10n.Text("请输入原资料库口令"));
        await core.Call("unlock", new JsonObject { ["passphrase"] = passphrase });
        await Refresh();
        if (!AccountReady) throw new IOException(L10n.Text("请重新登录账户"));
        loginWindow?.Close();
        Shell.ShowPanel();
    }

    internal async Task ToggleCapture()
    {
        var config = status["config"] as JsonObject ?? new JsonObject();
        // Sends the opposite of the current setting: anything but an explicit true, including a
        // missing config, sends true.
        await SaveConfig(new JsonObject { ["captureEnabled"] = config["captureEnabled"]?.GetValue<bool>() != true });
    }

    internal async Task SaveConfig(JsonObject values)
    {
        await core.Call("config", new JsonObject { ["values"] = values });
        await Refresh();
    }

    internal void OpenSettings()
    {
        try
        {
            // One settings window is reused. If showing it throws, the reference is dropped so the
            // next call builds a fresh one.
            settingsWindow ??= new SettingsWindow(this);
            settingsWindow.AppWindow.Show();
            settingsWindow.Activate();
            Shell.ActivateWindow(settingsWindow);
            Shell.HidePanel(false);
        }
        catch (Exception ex)
        {
            UiDiagnostics.Record("open-settings", ex);
            settingsWindow = null;
            SetNotice(L10n.Text(ex.Message));
            if (AccountReady) Shell.ShowPanel();
            else ShowLogin();
        }
    }

    internal void SettingsClosed() => settingsWindow = null;

    internal void ShowLogin(bool manual = false)
    {
        if (closed) return;
        // A manual login request stops Refresh from closing the login window automatically once
        // the account becomes ready.
        if (manual) manualLogin = true;
        Shell.HidePanel(false);
        loginWindow ??= new LoginWindow(this);
        loginWindow.Activate();
    }

    internal void LoginClosed()
    {
        loginWindow = null;
        manualLogin = false;
    }
    internal void SetNotice(string text)
    {
        state.Text = text;
        // The notice counts as current for five seconds from now.
        noticeUntil = DateTime.UtcNow.AddSeconds(5);
    }

    internal void FocusSearch()
    {
        searchVisible = true;
        search.Visibility = Visibility.Visible;
        search.Focus(FocusState.Programmatic);
    }

    private Button Button(string title, Func<Task> action)
    {
        var button = new Button { Content = title };
        button.Click += async (_, _) => await Run(action);
        return button;
    }

    private async Task Action(string name, JsonObject? args = null)
    {
        await core.Call(name, args);
        await Refresh();
    }

    /// <summary>
    /// The "status" key is mapped through the service-status localization, and other keys return
    /// their raw string. A missing or null value yields the fallback.
    /// </summary>
    private static string Str(JsonObject value, string key, string fallback = "") =>
        key == "status" ? L10n.ServiceStatus(value[key]?.ToString() ?? fallback) : value[key]?.ToString() ?? fallback;

    /// <summary>
    /// Both `unlocked` and `config.connected` must be true; a missing value on either side counts
    /// as false.
    /// </summary>
    internal bool AccountReady => (status["unlocked"]?.GetValue<bool>() ?? false) && ((status["config"] as JsonObject)?["connected"]?.GetValue<bool>() ?? false);

    private async Task Refresh()
    {
        // Readiness and last sync time are captured before the status is replaced so transitions
        // can be detected below.
        var wasUnlocked = AccountReady;
        var previousSync = Str(status, "lastSuccessAt");
        status = await core.Call("requireAccount", new JsonObject { ["deviceInfo"] = WindowsIdentity.Information() }) as JsonObject ?? [];
        // A changed last-success time means new data may exist, so remembered thumbnail misses are
        // forgotten and visible thumbnails retried.
        if (previousSync != Str(status, "lastSuccessAt"))
        {
            thumbnailMisses.Clear();
            RetryVisibleThumbnails();
        }
        // Auto-unlock with the stored passphrase is attempted only once per window lifetime,
        // whether or not it succeeds.
        if (!triedAutoUnlock)
        {
            triedAutoUnlock = true;
            if ((status["exists"]?.GetValue<bool>() ?? false) && status["unlocked"]?.GetValue<bool>() != true && DeviceSecret.Read() is { } passphrase)
            {
                await core.Call("unlock", new JsonObject { ["passphrase"] = passphrase });
                status = await core.Call("status") as JsonObject ?? [];
            }
        }
        if (status["unlocked"]?.GetValue<bool>() ?? false) sessionRemembered = AccountReady;
        if (AccountReady)
        {
            var id = Str(status, "vaultId", Str(status["config"] as JsonObject ?? [], "accountId"));
            // Capture and direct paste are switched on once per vault id, or account id when no
            // vault id exists. The id is persisted in preferences, and status is fetched again so
            // later checks see the new config.
            if (id.Length > 0 && !Preferences.AppliedDefaults.Contains(id))
            {
                await core.Call("config", new JsonObject { ["values"] = new JsonObject { ["captureEnabled"] = true, ["directPaste"] = true } });
                Preferences.AppliedDefaults.Add(id);
                Preferences.Save();
                status = await core.Call("status") as JsonObject ?? [];
            }
            await CaptureClipboard();
        }
        if (!AccountReady)
        {
            // When the account is not ready, every cache is dropped, and the epoch bump lets work
            // tied to an older epoch be recognized as stale.
            thumbnailEpoch++;
            thumbnails.Clear();
            thumbnailMisses.Clear();
            thumbnailTargets.Clear();
            historyItems.Clear();
            visibleClips.Clear();
            historySignature = "";
            previewWindow?.Close();
        }
        clips = AccountReady
            ? (await core.Call("list") as JsonArray ?? []).OfType<JsonObject>().ToList()
            : [];
        // A full Render happens on first load or when readiness flips. Otherwise only the
        // indicator updates, plus groups and history while the window is visible.
        if (body.Children.Count == 0 || wasUnlocked != AccountReady) Render();
        else
        {
            UpdateSyncIndicator();
            if (AppWindow.IsVisible)
            {
                if (renderedGroups != (status["groups"]?.ToJsonString() ?? "")) UpdateGroups();
                RenderHistory(false);
            }
        }
        // Losing readiness sends the user back to login, except while an account is being deleted.
        if (wasUnlocked && !AccountReady && !deletingAccount)
        {
            settingsWindow?.Close();
            ShowLogin();
        }
        // The login window closes itself once the account is ready, unless it is mid-operation or
        // was opened manually.
        if (AccountReady && loginWindow is not null && !loginWindow.IsBusy && !manualLogin)
        {
            loginWindow.Close();
            Shell.ShowPanel();
        }
        StateChanged?.Invoke();
    }

    private void ClearPreviews()
    {
        foreach (var directory in previewDirectories.ToArray())
        {
            try
            {
                // Directories that fail to delete stay in the list so a later call can try again.
                Directory.Delete(directory, true);
                previewDirectories.Remove(directory);
            }
            catch (IOException) { }
            catch (UnauthorizedAccessException) { }
        }
    }

    private async Task Settings() => OpenSettings();

    private async Task Connect() => ShowLogin();

    internal async Task<JsonObject> SignIn(string email, string password, string code, bool passwordMode)
    {
        JsonObject result;
        try
        {
            // The password flag selects between the two connect actions. On a bridge failure with
            // a payload, the recovery data is saved before the error is rethrown.
            result = await core.Call(passwordMode ? "passwordConnect" : "autoConnect", new JsonObject { ["endpoint"] = "https://api.pasteboard.example", ["email"] = email, ["password"] = password, ["code"] = code, ["passphrase"] = DeviceSecret.GetOrCreate() }) as JsonObject ?? [];
        }
        catch (BridgeException failure) when (failure.Payload is not null)
        {
            await SaveRecovery(failure.Payload);
            throw;
        }
        // When password setup is required, the result goes back to the caller untouched, without
        // saving recovery or refreshing.
        if (result["passwordSetupRequired"]?.GetValue<bool>() ?? false) return result;
        pairing = result["pairing"] as JsonObject;
        await SaveRecovery(result);
        await Refresh();
        if (pairing is not null) await Authorization();
        if (AccountReady)
        {
            loginWindow?.Close();
            Shell.ShowPanel();
        }
        return result;
    }

    internal Task ShowAuthorization() => Authorization();

    internal async Task ExportRecoveryFile()
    {
        var result = await core.Call("exportRecovery", new JsonObject { ["passphrase"] = DeviceSecret.GetOrCreate() });
        await SaveRecovery(result as JsonObject);
    }

    internal async Task ScanAuthorization()
    {
        var content = await AuthorizationScanner.ScanAsync(DialogRoot);
        if (content is null) return;
        // A scanned text with this prefix is approved as a pairing QR code, and any other text is
        // treated as an authorization code. A cancelled scan returns null and does nothing.
        if (content.StartsWith("cliper-pair-v1:"))
        {
            await core.Call("approvePairingQR", new JsonObject { ["text"] = content, ["passphrase"] = DeviceSecret.GetOrCreate() });
            await Dialog(L10n.Text("授权成功"), Palette.Text(L10n.Text("新设备将自动连接并同步。"), 13, false), L10n.Text("完成"));
        }
        else
        {
            await AuthorizeCode(content);
        }
    }

    internal Task ShowDevices() => Devices();
}

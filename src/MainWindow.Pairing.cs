/*
 * Shows a modal dialog that waits for an already authorized device to approve this one, using a QR
 * image, code and fingerprint taken from the shared pairing field. While it is open, a two-second
 * poll replaces pairing with the latest pairingStatus and updates the dialog for each state. In
 * recovery mode a one-second countdown shows how long the code remains valid. Closing while still
 * waiting cancels the pairing and hands the result to the account recovery flow, and both reset
 * paths wipe the vault and return to login. One cancellation source stops the timers, and the poll
 * is awaited before the window-level refresh runs.
 */
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using System.Text.Json.Nodes;

namespace DalviNia;

public sealed partial class MainWindow : Window
{
    async Task ShowPairingDialog(StackPanel panel)
    {
        var notice = new TextBlock { TextWrapping = TextWrapping.WrapWholeWords };
        var qr = AuthorizationScanner.CodeImage(Str(pairing, "qrCode", $"cliper-pair-v1:{Str(pairing, "code", "")}:{Str(pairing, "fingerprint", "")}"));
        var code = new TextBlock { IsTextSelectionEnabled = true, TextWrapping = TextWrapping.WrapWholeWords, FontSize = 22 };
        var fingerprint = new TextBlock { IsTextSelectionEnabled = true, TextWrapping = TextWrapping.WrapWholeWords };
        var expiry = new TextBlock { TextWrapping = TextWrapping.WrapWholeWords };
        // Inserting at fixed indices 0 to 6 puts these above whatever the caller already placed in
        // the panel.
        panel.Children.Insert(0, new TextBlock { Text = L10n.Text("使用已授权设备扫描二维码，或在该设备输入下面的授权码。"), TextWrapping = TextWrapping.WrapWholeWords });
        panel.Children.Insert(1, qr);
        panel.Children.Insert(2, code);
        panel.Children.Insert(3, fingerprint);
        panel.Children.Insert(4, DeviceCard(RequestDevice(pairing), true));
        panel.Children.Insert(5, notice);
        panel.Children.Insert(6, expiry);
        var dialog = new ContentDialog
        {
            Title = L10n.Text("等待设备授权"),
            Content = new ScrollViewer { Content = panel, MaxHeight = 560 },
            SecondaryButtonText = L10n.Text("更换授权码"),
            CloseButtonText = L10n.Text("关闭"),
            XamlRoot = DialogRoot
        };
        using var stop = new CancellationTokenSource();
        var checking = false;
        void ShowCode()
        {
            code.Text = Str(pairing, "code", "");
            fingerprint.Text = Str(pairing, "fingerprint", "");
            qr.Source = AuthorizationScanner.CodeImage(Str(pairing, "qrCode", $"cliper-pair-v1:{Str(pairing, "code", "")}:{Str(pairing, "fingerprint", "")}")).Source;
        }
        async Task Refresh()
        {
            // Guards against overlapping runs, since both the poll and the secondary button call
            // this.
            if (checking) return;
            checking = true;
            try
            {
                var updated = await call("pairingStatus");
                // State handling runs only when the core returns a different object; errors are
                // swallowed so polling keeps going.
                if (!ReferenceEquals(pairing, updated))
                {
                    pairing = updated;
                    if (Str(pairing, "state") == "restored" || Bool(pairing, "approved", false)) dialog.Hide();
                    else if (Str(pairing, "state") == "confirming")
                    {
                        notice.Text = L10n.Text("另一台设备已扫描，可点击下方按钮中的“更换授权码”使旧码失效。");
                    }
                    else if (Str(pairing, "state") == "waiting")
                    {
                        // Only a changed code or fingerprint raises the rescan notice; the display
                        // is refreshed either way.
                        if (Str(pairing, "code", "") != code.Text || Str(pairing, "fingerprint", "") != fingerprint.Text)
                        {
                            notice.Text = L10n.Text("授权码已刷新，请重新扫描二维码。");
                        }
                        ShowCode();
                        DeviceCard(RequestDevice(pairing), false);
                    }
                    else
                    {
                        notice.Text = L10n.Text("无法恢复该账户，请重新输入邮箱和密码。");
                        dialog.CloseButtonText = L10n.Text("更换账户");
                    }
                }
                await UpdateAccountRecoveryPromptAsync();
            }
            catch { }
            finally { checking = false; }
        }
        async Task Monitor()
        {
            try
            {
                using var timer = new PeriodicTimer(TimeSpan.FromSeconds(2));
                while (await timer.WaitForNextTickAsync(stop.Token)) await Refresh();
            }
            catch (OperationCanceledException) { }
        }
        var resetButton = new Button { Content = L10n.Text("退出账号") };
        panel.Children.Add(resetButton);
        resetButton.Click += async (_, _) =>
        {
            await call("vaultReset");
            stop.Cancel();
            dialog.Hide();
            loginWindow?.Close();
            ShowLogin(false);
        };
        dialog.SecondaryButtonClick += async (sender, arguments) =>
        {
            // Keeps the dialog open. In the waiting state the code is regenerated in place; in any
            // other state this button resets the vault and returns to login.
            arguments.Cancel = true;
            if (Str(pairing, "state") == "waiting")
            {
                var args = new JsonObject();
                if (Bool(pairing, "recovery", false)) args["recovery"] = true;
                await call("regeneratePairing", args);
                await Refresh();
                return;
            }
            await call("vaultReset");
            stop.Cancel();
            dialog.Hide();
            loginWindow?.Close();
            ShowLogin(false);
        };
        // Starts completed so the finally block can await it even if Opened never fired.
        var monitor = Task.CompletedTask;
        async Task RecoveryTimer()
        {
            var timer = new PeriodicTimer(TimeSpan.FromSeconds(1));
            while (await timer.WaitForNextTickAsync(stop.Token))
            {
                // Any state other than waiting ends the countdown and closes the dialog.
                if (Str(pairing, "state") != "waiting") { dialog.Hide(); return; }
                // Example: expiresAt 100000, Time() 95000 and serverOffset 500 leave 4500, shown
                // as 4.5; the value never drops below zero.
                var remaining = Math.Max(0, Num(pairing, "expiresAt") - Time() - Num(pairing, "serverOffset"));
                expiry.Text = L10n.Template("备用授权码 {0} 秒后失效", $"{remaining / 1000.0:0.0}");
            }
        }
        dialog.Opened += (_, _) =>
        {
            monitor = Monitor();
            if (Bool(pairing, "recovery", false)) _ = RecoveryTimer();
        };
        dialog.Closed += async (_, _) =>
        {
            if (Str(pairing, "state") == "waiting")
            {
                var args = new JsonObject();
                if (Bool(pairing, "recovery", false)) args["recovery"] = true;
                var cancelled = await call("cancelPairing", args);
                // A recovery response loads the account recovery window; any other result is
                // stored and the prompt state refreshed.
                if (cancelled["recovery"]?.GetValue<bool>() == true)
                {
                    recoveryPrompted = true;
                    recoveryRequest = cancelled;
                    recoveryPromptActive = false;
                    accountRecoveryWindow ??= new AccountRecoveryWindow();
                    accountRecoveryWindow.Load(cancelled, ShowAccountRecoveryWindowAsync, RegenerateAccountRecoveryAsync, ApproveAccountRecoveryAsync);
                }
                else
                {
                    recoveryRequest = cancelled;
                    recoveryPromptActive = false;
                    await UpdateAccountRecoveryPromptAsync();
                }
            }
        };
        ShowCode();
        try { await dialog.ShowAsync(); }
        finally
        {
            // Cancel first, then await the poll, so no status update runs after the dialog is
            // gone.
            stop.Cancel();
            await monitor;
        }
        // this. is needed because the local Refresh function shadows the window's method.
        await this.Refresh();
        // Without a ready account or a pending pairing, fall back to the login window.
        if (!AccountReady && status["pendingPairing"] is null) { loginWindow?.Close(); ShowLogin(false); }
    }
}

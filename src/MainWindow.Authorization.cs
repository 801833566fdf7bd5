/*
 * Builds the authorization-and-recovery dialog and toggles an embedded web view inside a clip
 * preview. Authorization takes the pending pairing from status. If one exists, it hands the panel
 * to ShowPairingDialog. Otherwise it shows a code box, a scan button and, when the vault is
 * unlocked, one cancel button per browser grant. The scan button sets a flag and hides the dialog,
 * so the scanner runs after ShowAsync returns. Recovery import and export go through core calls
 * and report their outcome in the notice text.
 */
using System.Text.Json.Nodes;
using Microsoft.UI.Text;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Media;

namespace DalviNia;

public sealed partial class MainWindow
{
sealed partial class ClipPreview
{
    /// <summary>
    /// An open web view is closed and removed, and the reader and button label are restored.
    /// Otherwise a new WebView2 is placed in row 1 over the collapsed reader and navigated to uri.
    /// </summary>
    private async void ToggleBrowser(Button web)
    {
        if (browser != null)
        {
            browser.Close();
            root.Children.Remove(browser);
            browser = null;
            reader.Visibility = Visibility.Visible;
            web.Content = L10n.Text("网页预览");
            return;
        }
        browser = new WebView2();
        // A local reference is kept so the handlers and the catch path act on this instance even
        // if browser is cleared or replaced while initialization is awaited.
        var current = browser;
        Grid.SetRow(current, 1);
        root.Children.Add(current);
        reader.Visibility = Visibility.Collapsed;
        web.Content = L10n.Text("原文");
        try
        {
            await current.EnsureCoreWebView2Async();
            // After the await, setup stops if the owner's preview window is no longer this window.
            if (!ReferenceEquals(owner.previewWindow, window)) return;
            current.CoreWebView2.Settings.IsWebMessageEnabled = false;
            // Requests for a new window are always marked handled; an absolute http or https
            // target is loaded in this same view, and any other scheme is dropped.
            current.CoreWebView2.NewWindowRequested += (_, e) =>
            {
                e.Handled = true;
                if (Uri.TryCreate(e.Uri, UriKind.Absolute, out var next) && next.Scheme is "http" or "https")
                    current.Source = next;
            };
            // Every download this view starts is cancelled.
            current.CoreWebView2.DownloadStarting += (_, e) => e.Cancel = true;
            current.Source = uri;
        }
        catch
        {
            // If initialization or navigation throws, the view is torn down and the reader
            // restored, the same as the close path above.
            current.Close();
            root.Children.Remove(current);
            browser = null;
            reader.Visibility = Visibility.Visible;
            web.Content = L10n.Text("网页预览");
        }
    }

}

    private async Task Authorization()
    {
        // pairing keeps its previous value when status has no pendingPairing object.
        pairing = status["pendingPairing"] as JsonObject ?? pairing;
        var panel = new StackPanel { Spacing = 10 };
        var authNotice = new TextBlock { TextWrapping = TextWrapping.Wrap };
        panel.Children.Add(authNotice);
        var input = new TextBox { Header = L10n.Text("12 位授权码"), PlaceholderText = "ABCD-2345-WXYZ" };
        var recover = new Button { Content = L10n.Text("导入恢复文件…") };
        recover.Click += async (_, _) =>
        {
            var picker = new Windows.Storage.Pickers.FileOpenPicker { SuggestedStartLocation = Windows.Storage.Pickers.PickerLocationId.DocumentsLibrary };
            // The picker is tied to the dialog owner's window handle, which a desktop WinUI app
            // needs before showing it.
            WinRT.Interop.InitializeWithWindow.Initialize(picker, WinRT.Interop.WindowNative.GetWindowHandle(DialogOwner));
            picker.FileTypeFilter.Add(".cliper");
            var file = await picker.PickSingleFileAsync();
            if (file == null) return;
            // Both steps get the same file in order: the vault is recovered and reloaded before
            // its data is imported. A failure is shown in authNotice.
            try
            {
                await core.Call("recoverVault", new JsonObject { ["path"] = file.Path });
                await Refresh();
                await core.Call("importData", new JsonObject { ["path"] = file.Path });
                await Refresh();
            }
            catch (Exception error) { authNotice.Text = L10n.Error(error.Message); }
        };
        panel.Children.Add(recover);
        var backup = new Button { Content = L10n.Text("导出恢复文件…") };
        backup.Click += async (_, _) =>
        {
            var picker = new Windows.Storage.Pickers.FileSavePicker
            {
                SuggestedStartLocation = Windows.Storage.Pickers.PickerLocationId.DocumentsLibrary,
                SuggestedFileName = $"Cliper-recovery-{DateTime.Now:yyyy-MM-dd-HHmm}"
            };
            WinRT.Interop.InitializeWithWindow.Initialize(picker, WinRT.Interop.WindowNative.GetWindowHandle(DialogOwner));
            picker.FileTypeChoices.Add("Cliper 恢复文件", [".cliper"]);
            var file = await picker.PickSaveFileAsync();
            if (file == null) return;
            // The result is shown in authNotice, since a second ContentDialog cannot open over the
            // one holding this panel.
            try
            {
                await core.Call("backupVault", new JsonObject { ["path"] = file.Path });
                authNotice.Text = L10n.Text("恢复文件已导出，请保存到安全位置。");
            }
            catch (Exception error) { authNotice.Text = L10n.Error(error.Message); }
        };
        panel.Children.Add(backup);
        // A pending pairing is handed to ShowPairingDialog, and the code box, scan button and
        // grant list are never added.
        if (pairing != null)
        {
            await ShowPairingDialog(panel);
            return;
        }
        // Inserting at 0, 1 and 2 puts the intro, code box and scan button above the notice and
        // the two recovery buttons.
        panel.Children.Insert(0, new TextBlock { Text = L10n.Text("扫描新设备的二维码，或输入 12 位授权码。"), TextWrapping = TextWrapping.Wrap });
        panel.Children.Insert(1, input);
        var scanning = false;
        var scanButton = new Button { Content = L10n.Text("扫描授权二维码") };
        panel.Children.Insert(2, scanButton);
        var authorization = new ContentDialog { Title = L10n.Text("授权与恢复"), Content = panel, PrimaryButtonText = L10n.Text("检查请求"), CloseButtonText = L10n.Text("取消"), XamlRoot = DialogRoot };
        // The click only records the intent and closes this dialog; the actual scan happens after
        // ShowAsync returns below.
        scanButton.Click += (_, _) => { scanning = true; authorization.Hide(); };
        if (status["unlocked"]?.GetValue<bool>() ?? false)
        {
            var pairingResult = await core.Call("pairingGrants", null);
            // pairingGrants may answer with a bare array or an object holding requests; any other
            // shape gives an empty list and no cancel buttons.
            var requests = pairingResult as JsonArray ?? (pairingResult as JsonObject)?["requests"] as JsonArray ?? [];
            foreach (var item in requests.OfType<JsonObject>())
            {
                var id = Str(item, "id", "");
                var cancel = new Button { Content = L10n.Text("取消浏览器授权 ") + id };
                cancel.Click += async (_, _) =>
                {
                    // On success the status is refreshed and Settings reopened; on failure the
                    // message is stored in status["error"] before Settings is shown.
                    try { await core.Call("cancelPairingBrowserGrant", new JsonObject { ["grantId"] = id }); await Refresh(); await Settings(); }
                    catch (Exception error) { status["error"] = error.Message; await Settings(); }
                };
                panel.Children.Add(cancel);
            }
        }
        var result = await authorization.ShowAsync();
        if (scanning)
        {
            var text = await AuthorizationScanner.ScanAsync(DialogRoot);
            if (text == null) return;
            // Text with the cliper-pair-v1: prefix is approved as a QR pairing using the device
            // secret; any other scanned text falls through as if typed into the code box.
            if (text.StartsWith("cliper-pair-v1:"))
            {
                await core.Call("approvePairingQR", new JsonObject { ["text"] = text, ["passphrase"] = DeviceSecret.GetOrCreate() });
                await Dialog(L10n.Text("授权成功"), new TextBlock { Text = L10n.Text("新设备将自动连接并同步。") }, L10n.Text("完成"));
                return;
            }
            input.Text = text;
        }
        else if (result != ContentDialogResult.Primary) return;
        // Reached after a scan that gave non-QR text or after the primary button; cancel or close
        // returned earlier.
        await AuthorizeCode(input.Text);
    }
}

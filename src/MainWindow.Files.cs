/*
 * Runs the window's file dialogs and sharing for clips. Each picker gets the DialogOwner window
 * handle before it opens. Picked files or folders go to ReviewImports. A picked recovery JSON goes
 * to the core's importRecovery call and then to Refresh. Preview and Share first export a clip to
 * a temporary path, and SaveRecovery holds a recovery text in pendingRecovery until it is written.
 */
using System.Text.Json.Nodes;
using Microsoft.UI;
using Microsoft.UI.Input;
using Microsoft.UI.Windowing;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Media;
using System.IO.Compression;
using System.Text.Json;
using Windows.ApplicationModel.DataTransfer;
using Windows.Foundation;
using Windows.Storage;
using Windows.Storage.Pickers;
using WinRT.Interop;

namespace DalviNia;

public sealed partial class MainWindow : Window
{
    private async Task ImportFile()
    {
        var picker = new FileOpenPicker { FileTypeFilter = { "*" } };
        // Desktop WinUI pickers need an owner window handle before they can be shown.
        InitializeWithWindow.Initialize(picker, WindowNative.GetWindowHandle(DialogOwner));
        var file = await picker.PickSingleFileAsync();
        // A cancelled picker returns null and nothing is imported; the last ImportItem argument is
        // false here and true for folders.
        if (file != null) await ReviewImports(new[] { new ImportItem(file.Name, file.Path, false) });
    }

    private async Task ImportFolder()
    {
        var picker = new FolderPicker { FileTypeFilter = { "*" } };
        InitializeWithWindow.Initialize(picker, WindowNative.GetWindowHandle(DialogOwner));
        var folder = await picker.PickSingleFolderAsync();
        if (folder != null) await ReviewImports(new[] { new ImportItem(folder.Name, folder.Path, true) });
    }

    internal async Task ImportRecoveryAsync()
    {
        var picker = new FileOpenPicker { FileTypeFilter = { ".json" } };
        InitializeWithWindow.Initialize(picker, WindowNative.GetWindowHandle(DialogOwner));
        var file = await picker.PickSingleFileAsync();
        if (file == null) return;
        var text = await FileIO.ReadTextAsync(file);
        // The recovery text is sent together with the device secret, which GetOrCreate makes on
        // first use.
        var args = new JsonObject { ["text"] = text, ["passphrase"] = DeviceSecret.GetOrCreate() };
        await core.Call("importRecovery", args);
        // Refreshes after the import so the window shows the imported state.
        await Refresh();
    }

    private async Task PreviewClipAsync(JsonObject clip)
    {
        var path = await ExportTemporary(clip);
        // An exported folder clip is opened as a folder, since it cannot be opened as a file.
        var opened = Directory.Exists(path)
            ? await Windows.System.Launcher.LaunchFolderAsync(await StorageFolder.GetFolderFromPathAsync(path))
            : await Windows.System.Launcher.LaunchFileAsync(await StorageFile.GetFileFromPathAsync(path));
        // A false result from the launcher becomes an IOException with a localized message for the
        // caller.
        if (!opened) throw new IOException(L10n.Text("此文件暂不支持预览，可导出后使用其他应用打开。"));
    }

    private async Task SaveRecovery(JsonObject? result)
    {
        string? recovery = result?["recovery"]?.ToString();
        // A held recovery wins over a new one, so an unsaved text survives until saved; a call
        // with a null result retries the save.
        if (!string.IsNullOrEmpty(recovery) && pendingRecovery.Length == 0) pendingRecovery = recovery;
        var text = pendingRecovery;
        if (text.Length == 0) return;
        lastCaptured = text;
        var picker = new FileSavePicker { SuggestedFileName = "DalviNia-Recovery" };
        picker.FileTypeChoices.Add("Recovery JSON", new List<string> { ".json" });
        InitializeWithWindow.Initialize(picker, WindowNative.GetWindowHandle(DialogOwner));
        var file = await picker.PickSaveFileAsync();
        if (file == null) return;
        await FileIO.WriteTextAsync(file, text);
        // Cleared only after the write, so a cancelled or failing save keeps the text.
        pendingRecovery = "";
    }

    private async Task Share(JsonObject clip)
    {
        var hwnd = WindowNative.GetWindowHandle(DialogOwner);
        var manager = DataTransferManagerInterop.GetForWindow(hwnd);
        string? text = clip["text"]?.ToString();
        IStorageItem? file = null;
        // Text clips are shared as text, and other clips as their exported file or folder.
        if (text == null)
        {
            var path = await ExportTemporary(clip);
            file = Directory.Exists(path) ? await StorageFolder.GetFolderFromPathAsync(path) : await StorageFile.GetFileFromPathAsync(path);
        }
        TypedEventHandler<DataTransferManager, DataRequestedEventArgs>? handler = null;
        handler = (_, e) =>
        {
            if (text is not null) e.Request.Data.SetText(text);
            else if (file is not null) e.Request.Data.SetStorageItems(new[] { file });
            // The handler removes itself so it serves only this one share request.
            manager.DataRequested -= handler!;
        };
        manager.DataRequested += handler;
        try
        {
            DataTransferManagerInterop.ShowShareUIForWindow(hwnd);
        }
        catch
        {
            // Unsubscribes when the share UI fails, so the handler cannot answer a later request.
            manager.DataRequested -= handler;
            throw;
        }
    }
}

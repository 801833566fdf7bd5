/*
 * Copies a clip to the system clipboard and pastes it into the previously active app, exports a
 * clip to a folder the user picks, runs the confirmation flow for deleting the account, and
 * decodes image bytes into a bitmap. Each operation sends a JSON request through core.Call, and
 * each dialog here is attached to DialogRoot. The shared Dialog helper keeps dialogDepth counting
 * how many dialogs are open.
 */
using H.NotifyIcon; using H.NotifyIcon.Core; using Microsoft.UI; using Microsoft.UI.Composition; using Microsoft.UI.Composition.SystemBackdrops; using Microsoft.UI.Windowing; using Microsoft.UI.Xaml; using Microsoft.UI.Xaml.Automation; using Microsoft.UI.Xaml.Controls; using Microsoft.UI.Xaml.Controls.Primitives; using Microsoft.UI.Xaml.Media; using Microsoft.UI.Xaml.Media.Imaging; using Microsoft.UI.Xaml.Shapes; using Microsoft.UI.Xaml.Input; using Microsoft.Windows.AppLifecycle; using System.Text.Json.Nodes; using System.Drawing; using System.Drawing.Imaging; using System.Runtime.InteropServices; using System.Runtime.InteropServices.WindowsRuntime; using System.Security.Cryptography; using System.Text; using System.Text.Json; using System.Diagnostics; using Windows.ApplicationModel.DataTransfer; using Windows.Data.Pdf; using Windows.Globalization; using Windows.Graphics.Imaging; using Windows.Security.Credentials.UI; using Windows.Storage; using Windows.Storage.Streams; using Windows.System; using WinRT.Interop; using WinUIEx;
using Windows.UI.ViewManagement;
using ZXing;
using ZXing.QrCode;
namespace DalviNia;
public sealed partial class MainWindow : Window
{
    async Task CopyClip(JsonObject clip)
    {
        // A null or non-object reply becomes an empty object, which has no "text" and so takes the
        // file branch below.
        var preview = (await core.Call("preview", new JsonObject { ["clipId"] = Str(clip, "id") }))as JsonObject ?? new();
        var pack = new DataPackage { RequestedOperation = DataPackageOperation.Copy };
        // Text previews supply plain text, plus HTML when present. Anything else is first exported
        // to a temporary path and offered as a folder or a file, and image clips also get a
        // bitmap.
        if (preview["text"] != null) { pack.SetText(Str(preview, "text")); if (preview["html"] != null) pack.SetHtmlFormat(HtmlFormatHelper.CreateHtmlFormat(Str(preview, "html"))); }
        else { var path = await ExportTemporary(clip); if (Directory.Exists(path)) pack.SetStorageItems(new[] { await StorageFolder.GetFolderFromPathAsync(path) }); else { var file = await StorageFile.GetFileFromPathAsync(path); pack.SetStorageItems(new[] { file }); if (ClipPresentation.Kind(clip) == "image") pack.SetBitmap(RandomAccessStreamReference.CreateFromFile(file)); } }
        // This custom format marks the clipboard content as written by this app.
        pack.SetData("org.dalvinia.own-write", true);
        Clipboard.SetContent(pack);
        // Flush keeps the data on the clipboard even after this app closes.
        Clipboard.Flush();
        // The sequence number is read after the write, so this particular change can be told apart
        // from copies made elsewhere.
        ownClipboardSequence = GetClipboardSequenceNumber();
        SetNotice(L10n.Text("已复制"));
        if (previewWindow != null) previewWindow.Close();
        // Direct paste is requested only when config.directPaste is exactly true. A missing config
        // or flag counts as false.
        await Shell.PasteToPreviousAsync((status["config"] as JsonObject)?["directPaste"]?.GetValue<bool>() == true);
    }
    
    
    internal async Task DeleteAccount()
    {
        var panel = new StackPanel{Spacing=16,MaxWidth=520};
        panel.Children.Add(Palette.Text(L10n.Text("删除将永久移除 Clipper 服务器上的账户、加密历史、附件与设备授权，无法撤销。"),13));
        panel.Children.Add(Palette.Text(L10n.Text("本机加密资料库会保留，其他设备已有的本机副本不会被远程抹除。"),13));
        panel.Children.Add(Palette.Text(L10n.Text("删除账户不会取消 Apple 或其他平台的订阅。请前往购买平台管理或取消订阅。"),13));
        var confirm = new CheckBox{Content=L10n.Text("我了解删除不可撤销，且不会取消订阅。")}; panel.Children.Add(confirm);
        var dialog = new ContentDialog{Title=L10n.Text("删除 Clipper 账户"),Content=panel,PrimaryButtonText=L10n.Text("提交账户删除请求"),CloseButtonText=L10n.Text("取消"),IsPrimaryButtonEnabled=false}; dialog.XamlRoot=DialogRoot;
        // The primary button stays enabled only while the box is checked.
        confirm.Checked += (_,_)=>dialog.IsPrimaryButtonEnabled=true; confirm.Unchecked += (_,_)=>dialog.IsPrimaryButtonEnabled=false;
        // The checkbox is checked again after the dialog closes, so both conditions must hold
        // before deletion goes ahead.
        if(await dialog.ShowAsync()!=ContentDialogResult.Primary||confirm.IsChecked != true)return;
        deletingAccount=true;
        // deletingAccount is reset in finally even if the call or refresh throws. The request id
        // is shown as selectable text, or as empty when the reply has none.
        try{var result=await core.Call("requestAccountDeletion",new JsonObject{["confirm"]=true}) as JsonObject;await Refresh();var body=new StackPanel{Spacing=16};body.Children.Add(Palette.Text(L10n.Text("请求已提交至服务器后台处理。本机同步已断开；登记成功不代表清理已经完成。"),13));body.Children.Add(new TextBlock{Text=result?["requestId"]?.ToString()??"",IsTextSelectionEnabled=true});await Dialog(L10n.Text("删除请求已登记"),body,L10n.Text("完成"));}finally{deletingAccount=false;}
        // The login screen is shown only if the request block finished without throwing.
        ShowLogin(false);
    }
    
    
    /// <summary>
    /// The depth counter goes up before the dialog is shown and comes back down in finally.
    /// Clearing Content releases the element so it can be given a new parent later.
    /// </summary>
    async Task<ContentDialogResult> Dialog(string title,UIElement content,string primary)
    { dialogDepth++; var dialog=new ContentDialog{Title=title,Content=content,PrimaryButtonText=primary,CloseButtonText=L10n.Text("取消")}; dialog.XamlRoot=DialogRoot; try{return await dialog.ShowAsync();}finally{dialog.Content=null;dialogDepth--;} }
    async Task ExportClip(JsonObject clip)
    {
        // Cancelling the picker ends the export. An existing file or folder with the same name is
        // overwritten only after the user confirms.
        var picker = new Windows.Storage.Pickers.FolderPicker { FileTypeFilter = { "*" } }; InitializeWithWindow.Initialize(picker, WindowNative.GetWindowHandle(DialogOwner)); var folder = await picker.PickSingleFolderAsync(); if (folder == null) return; var target = System.IO.Path.Combine(folder.Path, SafeName(clip)); if (File.Exists(target) || Directory.Exists(target)) if (await Dialog(L10n.Text("目标已存在"),Palette.Text(L10n.Text("导出将覆盖同名内容，是否继续？"),13),L10n.Text("覆盖")) != ContentDialogResult.Primary) return; await core.Call("export", new JsonObject { ["clipId"] = Str(clip, "id"), ["path"] = target }); SetNotice(L10n.Text("已导出"));
    }
    static async Task<BitmapImage> DecodeImage(byte[] bytes, int width)
    {
        // The writer is detached from the stream before it is disposed, so disposing it does not
        // close the stream.
        using var stream = new InMemoryRandomAccessStream(); { using var writer = new DataWriter(stream); writer.WriteBytes(bytes); await writer.StoreAsync(); writer.DetachStream(); }
        // Writing leaves the stream position at the end, so it is moved back to 0 before decoding.
        // Decoding is done at the requested pixel width.
        stream.Seek(0); var image = new BitmapImage { DecodePixelWidth = width }; await image.SetSourceAsync(stream); return image;
    }
}

/*
 * Shows the device list in a dialog, with a two-click revoke for each device, and also handles the
 * timer refresh, window-close cleanup and startup routing. The device list, revocation and
 * refreshes all go through the shared core object.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net.Http;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using Microsoft.UI;
using Microsoft.UI.Composition.SystemBackdrops;
using Microsoft.UI.Dispatching;
using Microsoft.UI.Windowing;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Media;
using Microsoft.Web.WebView2.Core;
using Microsoft.Windows.AppLifecycle;
using System.Text.Json.Nodes;

namespace DalviNia;
public sealed partial class MainWindow : Window{
    /// <summary>
    /// The reply may be a bare array or an object holding a "devices" array, and any other shape
    /// gives an empty list. The passphrase box appears only when no stored device secret exists, as
    /// the fallback credential for revoking.
    /// </summary>
    private async Task Devices(){var node=await core.Call("devices");var list=node as JsonArray??(node as JsonObject)?["devices"] as JsonArray??[];var panel=new StackPanel{Spacing=8};var notice=new TextBlock{TextWrapping=TextWrapping.Wrap};panel.Children.Add(notice);var revokePass=new PasswordBox{PlaceholderText=L10n.Text("原资料库口令（旧版凭据缺失时）")};if(DeviceSecret.Read()==null)panel.Children.Add(revokePass);
        // Revoke is disabled for the current device and for devices already revoked.
        foreach(var device in list.OfType<JsonObject>()){panel.Children.Add(DeviceCard(device,false));var confirming=false;var cancelRevoke=new Button{Content=L10n.Text("取消撤销"),Visibility=Visibility.Collapsed};var revoke=new Button{Content=L10n.Text("撤销设备"),IsEnabled=device["current"]?.GetValue<bool>()!=true&&device["revoked"]?.GetValue<bool>()!=true};
            // The first click only switches to a confirm state. The second click sends the stored
            // secret, or the typed passphrase, and leaves the button disabled on success. Any
            // error is shown in the notice and re-enables the button.
            revoke.Click+=async(_,_)=>{revoke.IsEnabled=false;try{if(!confirming){confirming=true;revoke.Content=L10n.Text("确认撤销：已解密内容无法远程抹除");cancelRevoke.Visibility=Visibility.Visible;revoke.IsEnabled=true;return;}var secret=DeviceSecret.Read()??revokePass.Password;if(string.IsNullOrEmpty(secret))throw new IOException(L10n.Text("请输入原资料库口令"));await core.Call("revoke",new JsonObject{["deviceId"]=Str(device,"id",""),["passphrase"]=secret});revokePass.Password="";cancelRevoke.Visibility=Visibility.Collapsed;}catch(Exception ex){notice.Text=L10n.Text(ex.Message);revoke.IsEnabled=true;}};
            // Restores the first-click state and clears any typed passphrase.
            cancelRevoke.Click+=(_,_)=>{confirming=false;revoke.Content=L10n.Text("撤销设备");cancelRevoke.Visibility=Visibility.Collapsed;revokePass.Password="";};
            panel.Children.Add(revoke);panel.Children.Add(cancelRevoke);}
        await Dialog(L10n.Text("设备"),panel,L10n.Text("完成"));await Refresh();}
    /// <summary>
    /// Skips ticks while another operation runs or after the window closes.
    /// </summary>
    private async void Tick(DispatcherQueueTimer _,object __){if(!busy&&!closed)await Run(Refresh);}
    /// <summary>
    /// Sets closed first so a pending tick won't refresh against a core being disposed.
    /// </summary>
    private async void OnClosed(object _,WindowEventArgs __){closed=true;refreshTimer.Stop();Shell.Dispose();speaker.Dispose();settingsWindow?.Close();loginWindow?.Close();previewWindow?.Close();ClearPreviews();await core.DisposeAsync();}
    /// <summary>
    /// The --settings argument takes precedence over the account check.
    /// </summary>
    private async Task Start(){await Refresh();if(Environment.GetCommandLineArgs().Contains("--settings"))OpenSettings();else if(AccountReady)Shell.ShowPanel();else ShowLogin(false);}
}

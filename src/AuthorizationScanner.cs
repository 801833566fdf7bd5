/*
 * Renders an authorization code as a fixed-size image, and scans one from camera photos shown in a
 * cancellable dialog until AuthorizationCode.Decode returns a value. ScanAsync starts the capture
 * loop when the dialog opens, cancels it when the dialog closes, and awaits the loop before
 * returning, so result is final. BoundedLineReader keeps unread bytes in its buffer between calls,
 * so one instance should read its stream in order.
 */
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Media.Imaging;
using Windows.Media.Capture;
using Windows.Storage.Streams;
namespace DalviNia;

public static class AuthorizationScanner {
/// <summary>
/// Milliseconds to wait between capture attempts; cancelling stop ends the wait early.
/// </summary>
const int Interval=600;
public static Image CodeImage(string code) { var pixels=AuthorizationCode.Encode(code);
    // Copies the encoded pixel bytes into the bitmap's pixel buffer; Invalidate then shows them.
    var bitmap=new WriteableBitmap(pixels.Width,pixels.Height); using(var stream=System.Runtime.InteropServices.WindowsRuntime.WindowsRuntimeBufferExtensions.AsStream(bitmap.PixelBuffer))stream.Write(pixels.Pixels);
    bitmap.Invalidate();
    return new Image{Source=bitmap,Width=232,Height=232,HorizontalAlignment=Microsoft.UI.Xaml.HorizontalAlignment.Center};
}
public static async Task<string?> ScanAsync(XamlRoot root) { CancellationTokenSource stop=new();Image preview=new(){Width=360,Height=260,Stretch=Microsoft.UI.Xaml.Media.Stretch.Uniform};
    TextBlock message=new(){Text=L10n.Text("将授权二维码放入取景框"),TextWrapping=Microsoft.UI.Xaml.TextWrapping.Wrap};
    StackPanel body=new(){Spacing=12};body.Children.Add(preview);body.Children.Add(message);string? result=null;
    ContentDialog dialog=new(){Title=L10n.Text("扫描授权二维码"),Content=body,CloseButtonText=L10n.Text("取消"),XamlRoot=root};
    Task loop=Task.CompletedTask;
    // loop is set only when the dialog opens; if it never opens, the finally awaits an already
    // completed task.
    dialog.Opened+=(_,_)=>loop=Scan();dialog.Closed+=(_,_)=>stop.Cancel();
    // Cancelling and awaiting the loop first means no frame can change result or the UI after
    // return, and stop is disposed only after that.
    try {try {await dialog.ShowAsync();} finally {stop.Cancel();await loop;} return result;} finally {stop.Dispose();}
async Task Scan(){using MediaCapture capture=new();
try {await capture.InitializeAsync(new MediaCaptureInitializationSettings{StreamingCaptureMode=Windows.Media.Capture.StreamingCaptureMode.Video});
while(!stop.IsCancellationRequested) {using InMemoryRandomAccessStream stream=new();
await capture.CapturePhotoToStreamAsync(Windows.Media.MediaProperties.ImageEncodingProperties.CreateJpeg(),stream);
// Checks again after each await so that a dialog closed meanwhile gets no new preview or result.
if(stop.IsCancellationRequested)break;
stream.Seek(0);var decoder=await Windows.Graphics.Imaging.BitmapDecoder.CreateAsync(stream);
var pixels=await decoder.GetPixelDataAsync(Windows.Graphics.Imaging.BitmapPixelFormat.Bgra8,Windows.Graphics.Imaging.BitmapAlphaMode.Ignore,new Windows.Graphics.Imaging.BitmapTransform(),Windows.Graphics.Imaging.ExifOrientationMode.RespectExifOrientation,Windows.Graphics.Imaging.ColorManagementMode.DoNotColorManage);
using var bitmap=await decoder.GetSoftwareBitmapAsync();
var source=new Microsoft.UI.Xaml.Media.Imaging.SoftwareBitmapSource();using var converted=Windows.Graphics.Imaging.SoftwareBitmap.Convert(bitmap,Windows.Graphics.Imaging.BitmapPixelFormat.Bgra8,Windows.Graphics.Imaging.BitmapAlphaMode.Premultiplied);
await source.SetBitmapAsync(converted);
if(stop.IsCancellationRequested)break;
// Uses oriented dimensions because the pixel data was read with RespectExifOrientation.
preview.Source=source;result=AuthorizationCode.Decode(pixels.DetachPixelData(),(int)decoder.OrientedPixelWidth,(int)decoder.OrientedPixelHeight);
// Hide raises Closed, which cancels stop.
if(result!=null){dialog.Hide();break;}
await Task.Delay(Interval,stop.Token);
}
}catch(OperationCanceledException)
{}catch(Exception){if(!stop.IsCancellationRequested)message.Text=L10n.Text("相机暂不可用，请手动输入授权码。");}
}
}
}

// Reads the Go service's newline-delimited stream with 8 KB reads.
public sealed class BoundedLineReader {
    /// <summary>
    /// Invalid UTF-8 bytes throw instead of being replaced.
    /// </summary>
    static readonly System.Text.UTF8Encoding utf8=new(false,true);
    readonly Stream stream;readonly byte[] buffer=new byte[8192];int offset,count;public BoundedLineReader(Stream source){stream=source;}
    public async Task<string> ReadAsync(int limit,CancellationToken token){
        using MemoryStream output=new();
        for(;;) {token.ThrowIfCancellationRequested();
            if(offset==count) {count=await stream.ReadAsync(buffer,token).ConfigureAwait(false);offset=0;
                if(count==0)throw new EndOfStreamException(L10n.Text("Go 核心已退出"));
            }int end=Array.IndexOf(buffer,(byte)10,offset,count-offset);int length=(end<0?count:end)-offset;
            // The limit counts line bytes only, not the newline, and is checked before each chunk
            // is appended.
            if(output.Length+length>limit)throw new IOException(L10n.Text("Go 核心响应过大"));output.Write(buffer,offset,length);offset+=length;
            if(end>=0) {offset=end+1;return utf8.GetString(output.GetBuffer(),0,(int)output.Length).TrimEnd('\r');}
        }
    }
}

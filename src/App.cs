/*
 * Starts a single-instance WinUI application and converts device authorization codes to and from
 * QR images. App installs exception recorders, applies the saved language and light theme, then
 * claims a fixed instance key at launch. A second launch forwards its activation to the first
 * process and exits, and the first process opens settings or the panel in response.
 * AuthorizationCode accepts either a bare 12-character code or a three-part pairing string, and
 * Payload is the single validator that both Encode and Decode go through.
 */
using System.Linq;

namespace DalviNia {
    public partial class App : Microsoft.UI.Xaml.Application {
        private MainWindow window;
        private Microsoft.Windows.AppLifecycle.AppInstance instance;

        public App() {
            UiDiagnostics.Stage("app-constructor-entered");
            // Both handlers are attached before anything else runs, so failures during language
            // setup or XAML loading are still recorded; the domain handler skips thrown objects
            // that are not Exceptions.
            UnhandledException += (_, e) => UiDiagnostics.Record("application-unhandled", e.Exception);
            System.AppDomain.CurrentDomain.UnhandledException += (_, e) => {
                if (e.ExceptionObject is System.Exception ex) UiDiagnostics.Record("domain-unhandled", ex);
            };
            WindowsLanguage.Apply(WindowsPreferences.Load().Language);
            UiDiagnostics.Stage("before-xaml-initialize");
            InitializeComponent();
            UiDiagnostics.Stage("after-xaml-initialize");
            RequestedTheme = Microsoft.UI.Xaml.ApplicationTheme.Light;
        }

        async protected override void OnLaunched(Microsoft.UI.Xaml.LaunchActivatedEventArgs args) {
            Resources.MergedDictionaries.Add(new Microsoft.UI.Xaml.Controls.XamlControlsResources());
            UiDiagnostics.Stage("before-app-instance");
            // Every process uses the same key, so only the first one to register stays current.
            instance = Microsoft.Windows.AppLifecycle.AppInstance.FindOrRegisterForKey("Clipper.Windows");
            if (!instance.IsCurrent) {
                await instance.RedirectActivationToAsync(Microsoft.Windows.AppLifecycle.AppInstance.GetCurrent().GetActivatedEventArgs());
                Exit();
                return;
            }
            // Forwarded activations are moved onto the window's dispatcher and are dropped while
            // window is still null. Launch arguments containing "--settings" open settings, and
            // any other activation shows the panel.
            instance.Activated += (_, e) => window?.DispatcherQueue.TryEnqueue(() => {
                if (e.Data is Windows.ApplicationModel.Activation.ILaunchActivatedEventArgs launch && launch.Arguments.Contains("--settings")) window.OpenSettings();
                else window.Shell.ShowPanel();
            });
            try {
                UiDiagnostics.Stage("before-main-window");
                window = new MainWindow();
                UiDiagnostics.Stage("after-main-window");
                window.Activate();
                UiDiagnostics.Stage("after-main-activate");
            }
            catch (System.Exception ex) {
                UiDiagnostics.Record("create-main-window", ex);
                // Rethrowing after recording keeps the failure from being hidden, so a broken
                // launch does not continue silently.
                throw;
            }
        }
    }

    public static class AuthorizationCode {
        public static string Normalize(string value) {
            // Whitespace and dashes are removed and letters uppercased, so "abcd-efgh 2345"
            // becomes "ABCDEFGH2345". That value is returned only because it is 12 characters
            // long, all from the listed alphabet. Null input is treated as empty and yields null.
            string code = new string((value ?? "").Where(c => !char.IsWhiteSpace(c) && c != '-').ToArray()).ToUpperInvariant();
            return code.Length == 12 && code.All(c => "ABCDEFGHJKLMNPQRSTUVWXYZ23456789".Contains(c)) ? code : null;
        }
        public static ZXing.Rendering.PixelData Encode(string code) {
            // Input is validated first, so an invalid code throws instead of being drawn.
            code = Payload(code) ?? throw new System.ArgumentException("无效的设备授权二维码");
            return new ZXing.BarcodeWriterPixelData {
                Format = ZXing.BarcodeFormat.QR_CODE,
                Options = new ZXing.QrCode.QrCodeEncodingOptions {
                    Width = 232,
                    Height = 232,
                    Margin = 4,
                    ErrorCorrection = ZXing.QrCode.Internal.ErrorCorrectionLevel.M
                }
            }.Write(code);
        }
        public static string Decode(byte[] pixels, int width, int height) {
            var reader = new ZXing.BarcodeReaderGeneric {
                AutoRotate = true,
                Options = new ZXing.Common.DecodingOptions {
                    TryHarder = true,
                    PossibleFormats = new[] { ZXing.BarcodeFormat.QR_CODE }
                }
            };
            // Pixels must be BGRA32. The result is null if no QR code is found or its text is not
            // a valid payload.
            return Payload(reader.Decode(pixels, width, height, ZXing.RGBLuminanceSource.BitmapFormat.BGRA32)?.Text);
        }
        public static string Payload(string value) {
            if (value == null) return null;
            string raw = Normalize(value);
            if (raw != null) return raw;
            // The pairing form is the prefix, a code that passes Normalize, and 16 hex digits,
            // rebuilt with the code normalized and the hex uppercased.
            string[] parts = value.Trim().Split(':');
            string identity;
            return parts.Length == 3 && parts[0] == "cliper-pair-v1" && (identity = Normalize(parts[1])) != null &&
                parts[2].Length == 16 && parts[2].All(System.Uri.IsHexDigit) ?
                $"cliper-pair-v1:{identity}:{parts[2].ToUpperInvariant()}" : null;
        }
    }
}

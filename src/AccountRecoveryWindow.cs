/*
 * Shows a recovery authorization code with a live countdown, plus two buttons that run callbacks
 * supplied by the caller. Load stores those callbacks, fills in the code, converts the server's
 * expiry to local clock time, refreshes the countdown, and only then awaits the caller's show
 * callback. A one-second dispatcher timer recomputes the remaining seconds from expiresAt until
 * the window closes. Exceptions from either button are caught by Perform and shown as notice text.
 */
namespace DalviNia;

using System.Text.Json.Nodes;
using System.Threading.Tasks;
using WinUIEx;
using Microsoft.UI.Dispatching;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Windows.Graphics;
using Orientation = Microsoft.UI.Xaml.Controls.Orientation;

internal sealed class AccountRecoveryWindow : Window
{
    /// <summary>
    /// Selectable, so the user can copy the code by hand.
    /// </summary>
    private readonly TextBlock code = new() { IsTextSelectionEnabled = true, FontSize = 22, TextWrapping = TextWrapping.Wrap };
    private readonly TextBlock expiry = Palette.Text("", 13, false);
    private readonly TextBlock notice = Palette.Text("", 13, false);
    private readonly DispatcherQueueTimer timer;
    // The buttons call whatever the latest Load passed, so loading again never stacks handlers.
    private Func<Task> regenerate = () => Task.CompletedTask;
    private Func<Task> approve = () => Task.CompletedTask;
    /// <summary>
    /// Unix milliseconds on the local clock, compared against MainWindow.Time(); it is zero before
    /// the first Load.
    /// </summary>
    private long expiresAt;

    public AccountRecoveryWindow()
    {
        Title = "Clipper";
        Button renew = new() { Content = L10n.Text("更换授权码") };
        renew.Click += async (_, _) => await Perform(() => regenerate());
        Button accept = new() { Content = L10n.Text("授权此设备"), Style = (Style)Application.Current.Resources["AccentButtonStyle"] };
        accept.Click += async (_, _) => await Perform(() => approve());
        StackPanel buttons = new() { Orientation = Orientation.Horizontal, Spacing = 8 };
        buttons.Children.Add(accept);
        buttons.Children.Add(renew);
        StackPanel form = new() { Spacing = 16, Margin = new Thickness(32) };
        form.Children.Add(Palette.Text(L10n.Text("设备授权与恢复"), 22, true));
        form.Children.Add(Palette.Text(L10n.Text("所有可信设备不可用时，请使用恢复文件恢复资料库。请保存到安全位置。"), 13, false));
        foreach (UIElement item in new UIElement[] { code, expiry, buttons, notice })
        {
            form.Children.Add(item);
        }
        Content = new ScrollViewer { Content = form, Background = Palette.White };
        // The countdown ticks every second until the window closes.
        timer = DispatcherQueue.CreateTimer();
        timer.Interval = TimeSpan.FromSeconds(1);
        timer.Tick += (_, _) => ShowExpiry();
        timer.Start();
        Closed += (_, _) => timer.Stop();
        WindowAppearance.Apply(this);
        AppWindow.Resize(new SizeInt32(520, 420));
        this.CenterOnScreen();
    }

    internal async Task Load(JsonObject request, Func<Task> show, Func<Task> regenerate, Func<Task> approve)
    {
        this.regenerate = regenerate;
        this.approve = approve;
        // A missing code shows as empty text.
        code.Text = request["code"]?.ToString() ?? "";
        // The deadline is kept in local clock terms: the server's expiry less its offset.
        expiresAt = MainWindow.Num(request, "expiresAt") - MainWindow.Num(request, "serverOffset");
        ShowExpiry();
        // Show is awaited last, so the window is already filled in when it appears.
        await show();
    }

    private void ShowExpiry()
    {
        // Example: 2,500 ms left gives 2.5, rounded up to 3; a past deadline gives a negative
        // value that is clamped to 0.
        var seconds = Math.Max(0, (int)Math.Ceiling((expiresAt - MainWindow.Time()) / 1000.0));
        expiry.Text = L10n.Template("备用授权码 {0} 秒后失效", seconds);
    }

    // An exception becomes notice text instead of escaping the click handler.
    private async Task Perform(Func<Task> operation)
    {
        // Cleared first, so an earlier error does not linger after a retry succeeds.
        notice.Text = "";
        try { await operation(); }
        catch (Exception error) { notice.Text = L10n.Error(error.Message); }
    }
}

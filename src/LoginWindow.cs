/*
 * Builds the sign-in window for the owning MainWindow: a two-column layout with artwork on the
 * left and a form on the right that supports password sign-in, sign-in with an emailed code, and a
 * follow-up step that sets a password. The action buttons run their work through Perform, which
 * lets only one operation run at a time, disables the form while it runs and shows any exception
 * message in the notice line. The passwordMode and resetting flags and the ticket string together
 * decide which fields Update shows and which secret the submit handler passes to owner.SignIn.
 * When the owner reports a pending pairing, the form is replaced by a view that waits for device
 * authorization and starts it once, on first activation.
 */
namespace DalviNia;

using System.Text.Json.Nodes;
using System.Runtime.InteropServices;
using System.IO;
using System.Threading.Tasks;
using System.Runtime.CompilerServices;
using WinRT.Interop;
using WinUIEx;
using Microsoft.UI.Dispatching;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Media.Imaging;
using Windows.Graphics;
using MicrosoftUI = Microsoft.UI;
using Orientation = Microsoft.UI.Xaml.Controls.Orientation;
using Path = System.IO.Path;
using ScrollBarVisibility = Microsoft.UI.Xaml.Controls.ScrollBarVisibility;
using Visibility = Microsoft.UI.Xaml.Visibility;

internal sealed class LoginWindow : Window
{
    private readonly MainWindow owner;
    private readonly TextBox email = new() { Header = L10n.Text("邮箱"), PlaceholderText = "you@example.com" };
    private readonly TextBox code = new() { Header = L10n.Text("邮箱验证码"), MaxLength = 6 };
    private readonly PasswordBox password = new() { Header = L10n.Text("账户密码") };
    private readonly PasswordBox confirm = new() { Header = L10n.Text("确认密码") };
    private readonly TextBlock notice = Palette.Text("", 13, false);
    private readonly Button submit = new() { HorizontalAlignment = HorizontalAlignment.Stretch };
    private readonly Button send = new() { Content = L10n.Text("发送验证码") };
    private readonly StackPanel form = new()
    {
        Spacing = 18,
        MaxWidth = 350,
        VerticalAlignment = VerticalAlignment.Top,
        Margin = new Thickness(42)
    };
    private readonly ContentControl formHost = new() { HorizontalContentAlignment = HorizontalAlignment.Stretch };
    /// <summary>
    /// True while the password tab is active; false means the code login, where the code box
    /// supplies the secret.
    /// </summary>
    private bool passwordMode = true;
    /// <summary>
    /// Set once the server asks for a password to be set; it reveals the confirm box and turns on
    /// the 8–128 character match check.
    /// </summary>
    private bool resetting;
    private bool busy;
    /// <summary>
    /// Verification token from a passwordSetupRequired response; while it is non-empty it is sent
    /// in place of the code, and the code box and send button stay hidden.
    /// </summary>
    private string ticket = "";
    /// <summary>
    /// UTC instant before which the send button stays disabled; the resend timer compares against
    /// it on each tick.
    /// </summary>
    private DateTime resendAfter;
    private DispatcherQueueTimer? resendTimer;
    internal bool IsBusy => busy;

    public LoginWindow(MainWindow owner)
    {
        this.owner = owner;
        Title = "Clipper";
        Grid root = new() { Background = Palette.White };
        root.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1.0, GridUnitType.Star) });
        root.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1.0, GridUnitType.Star) });
        Grid art = new() { Background = Palette.Soft };
        art.Children.Add(new Image { Source = new BitmapImage(new Uri(Path.Combine(AppContext.BaseDirectory, "Assets", "LoginArtwork.png"))), Stretch = MicrosoftUI.Xaml.Media.Stretch.UniformToFill });
        root.Children.Add(art);
        StackPanel heroCopy = new() { Margin = new Thickness(30), VerticalAlignment = VerticalAlignment.Top, Spacing = 10 };
        heroCopy.Children.Add(Palette.Text("Clipper", 28, true));
        heroCopy.Children.Add(Palette.Text(L10n.Text("你的剪贴板，随处可用。"), 16, false));
        art.Children.Add(heroCopy);
        form.Children.Add(Palette.Text(L10n.Text("欢迎使用 Clipper"), 27, true));
        form.Children.Add(Palette.Text(L10n.Text("登录并同步云端历史，本机仅保留缓存。"), 13, false));
        StackPanel tabs = new() { Orientation = Orientation.Horizontal, Spacing = 12 };
        Button passTab = new() { Content = L10n.Text("密码登录"), BorderThickness = new Thickness(0, 0, 0, 2), CornerRadius = new CornerRadius(0), Background = Palette.White, Foreground = Palette.Blue };
        Button codeTab = new() { Content = L10n.Text("验证码登录"), BorderThickness = new Thickness(0), CornerRadius = new CornerRadius(0), Background = Palette.White };
        // Switching tabs clears the ticket, the reset state and every secret field, so a
        // half-finished setup step never carries over into the other mode.
        passTab.Click += (_, _) => { passwordMode = true; resetting = false; ticket = ""; confirm.Password = code.Text = password.Password = ""; passTab.BorderThickness = new Thickness(0, 0, 0, 2); codeTab.BorderThickness = new Thickness(0); Update(); };
        codeTab.Click += (_, _) => { passwordMode = false; resetting = false; ticket = ""; confirm.Password = code.Text = password.Password = ""; codeTab.BorderThickness = new Thickness(0, 0, 0, 2); passTab.BorderThickness = new Thickness(0); Update(); };
        tabs.Children.Add(passTab);
        tabs.Children.Add(codeTab);
        form.Children.Add(tabs);
        if (owner.Status["config"] is JsonObject config)
        {
            email.Text = config["email"]?.ToString() ?? "";
        }
        // The array order fixes the vertical order of the fields; Update later hides or shows them
        // rather than adding or removing them.
        foreach (UIElement item in new UIElement[] { email, password, confirm, code, send })
        {
            form.Children.Add(item);
        }
        submit.Style = (Style)Application.Current.Resources["AccentButtonStyle"];
        submit.Click += async (_, _) => await Perform(async () =>
        {
            if (string.IsNullOrWhiteSpace(email.Text))
            {
                throw new IOException(L10n.Text("请填写邮箱"));
            }
            // The length and match check runs only while a password is being set, not for an
            // ordinary password sign-in.
            if (resetting || ticket.Length > 0)
            {
                if (password.Password.Length is < 8 or > 128 || password.Password != confirm.Password)
                {
                    throw new IOException(L10n.Text("请输入两次一致的 8–128 字符密码。"));
                }
            }
            // The secret argument is the ticket if one exists, otherwise the code when resetting
            // or in code mode, otherwise empty. For example, the code tab with no ticket sends
            // code.Text with false as the last argument, and the step after setup sends the ticket
            // with true.
            JsonObject result = await owner.SignIn(email.Text.Trim(), password.Password, ticket.Length > 0 ? ticket : resetting || !passwordMode ? code.Text : "", passwordMode || ticket.Length > 0);
            JsonNode? message = result["syncNotice"];
            if (message is not null)
            {
                notice.Text = L10n.Text(message.ToString());
            }
            // Switches into password setup and hides the tabs. If the response carries no token,
            // ticket stays empty, so Update shows the code entry again because resetting is now
            // set.
            if (result["passwordSetupRequired"]?.GetValue<bool>() ?? false)
            {
                ticket = result["verificationToken"]?.ToString() ?? "";
                passwordMode = true;
                resetting = true;
                tabs.Visibility = Visibility.Collapsed;
                notice.Text = L10n.Text("邮箱已验证，请设置密码后继续。");
                Update();
            }
        });
        form.Children.Add(submit);
        // This button reruns authorization, refreshes data and closes the window only once the
        // owner reports the account is ready.
        if (owner.Status["pendingPairing"] is JsonObject)
        {
            Button pending = new() { Content = L10n.Text("等待设备授权"), HorizontalAlignment = HorizontalAlignment.Stretch };
            pending.Click += async (_, _) => await Perform(async () =>
            {
                await owner.ShowAuthorization();
                await owner.RefreshData();
                if (owner.AccountReady)
                {
                    Close();
                    owner.Shell.ShowPanel();
                }
            });
            form.Children.Add(pending);
        }
        if (owner.CanUnlock)
        {
            Button unlock = new() { Content = L10n.Text("使用设备安全凭据解锁"), HorizontalAlignment = HorizontalAlignment.Stretch };
            unlock.Click += async (_, _) => await Perform(owner.UnlockDevice);
            form.Children.Add(unlock);
        }
        form.Children.Add(Palette.Text(L10n.Text("在此设备保持登录，下次打开接着用"), 12, false));
        form.Children.Add(Palette.Text(L10n.Text("资料库密钥只保存在你的设备上"), 12, false));
        form.Children.Add(notice);
        send.Click += async (_, _) => await Perform(async () =>
        {
            if (string.IsNullOrWhiteSpace(email.Text))
            {
                throw new IOException(L10n.Text("请填写邮箱"));
            }
            await owner.CallCore("requestCode", new JsonObject { ["endpoint"] = "https://api.pasteboard.example", ["email"] = email.Text.Trim() });
            notice.Text = L10n.Text("已请求验证码，请查看邮箱。");
            // Each successful send restarts the 60-second wait, even if a countdown is already
            // running.
            resendAfter = DateTime.UtcNow.AddSeconds(60);
            // A single timer is created on the first send and reused afterwards; it ticks every
            // second until the window closes.
            if (resendTimer is null)
            {
                resendTimer = DispatcherQueue.CreateTimer();
                resendTimer.Interval = TimeSpan.FromSeconds(1);
                resendTimer.Tick += (_, _) =>
                {
                    // Ceiling rounds a partial second up (59.2 s left shows 60), and Max turns the
                    // negative values seen after the deadline into 0.
                    int remaining = Math.Max(0, (int)Math.Ceiling((resendAfter - DateTime.UtcNow).TotalSeconds));
                    send.Content = remaining > 0 ? L10n.Template("{0} 秒后重发", remaining) : L10n.Text("发送验证码");
                    // The send button is also kept disabled while another operation is busy, and
                    // it re-enables only once the countdown reaches zero.
                    send.IsEnabled = !busy && remaining == 0;
                };
                resendTimer.Start();
            }
        });
        formHost.Content = form;
        ScrollViewer surface = new()
        {
            Content = formHost,
            VerticalScrollBarVisibility = ScrollBarVisibility.Auto
        };
        Grid.SetColumn(surface, 1);
        root.Children.Add(surface);
        Content = root;
        // Set before Update, so any restored-session message is already visible when the window
        // first appears.
        if (owner.Status["sessionRestoreNotice"] is not null)
        {
            notice.Text = owner.Status["sessionRestoreNotice"]!.ToString();
        }
        WindowAppearance.Apply(this);
        AppWindow.Resize(new SizeInt32(960, 700));
        this.CenterOnScreen();
        // On close the timer stops, the secret fields are wiped and the owner is told the login
        // window is gone.
        Closed += (_, _) =>
        {
            resendTimer?.Stop();
            confirm.Password = code.Text = password.Password = "";
            owner.LoginClosed();
        };
        Update();
        // A pending pairing discards the whole form built above; notice is added again so that
        // Perform can still report errors there.
        if (owner.Status["pendingPairing"] is JsonObject)
        {
            bool started = false;
            form.Children.Clear();
            form.Children.Add(Palette.Text(L10n.Text("账号已登录"), 27, true));
            form.Children.Add(Palette.Text(email.Text, 13, false));
            form.Children.Add(Palette.Text(L10n.Text("连接你的资料库"), 20, true));
            Button waiting = new() { Content = L10n.Text("等待设备授权") };
            waiting.Click += async (_, _) => await Perform(owner.ShowAuthorization);
            form.Children.Add(waiting);
            form.Children.Add(notice);
            // Activated fires on every focus change, so the started flag limits the automatic
            // authorization to the first activation.
            Activated += async (_, _) =>
            {
                if (started)
                {
                    return;
                }
                started = true;
                await Perform(owner.ShowAuthorization);
            };
        }
    }

    private void Update()
    {
        password.Visibility = passwordMode ? Visibility.Visible : Visibility.Collapsed;
        confirm.Visibility = resetting ? Visibility.Visible : Visibility.Collapsed;
        // The code box and send button are shown in code mode or during setup, but hidden once a
        // ticket exists, because the ticket replaces the code.
        code.Visibility = send.Visibility = (!passwordMode || resetting) && ticket.Length == 0 ? Visibility.Visible : Visibility.Collapsed;
        submit.Content = L10n.Text(ticket.Length > 0 ? "保存密码并登录" : "登录");
    }

    /// <summary>
    /// Later calls that arrive while one is running return at once without running; the notice is
    /// cleared at the start, and the form is enabled again in finally, whether the operation
    /// succeeds or throws.
    /// </summary>
    private async Task Perform(Func<Task> operation)
    {
        if (busy)
        {
            return;
        }
        busy = true;
        formHost.IsEnabled = false;
        notice.Text = "";
        try
        {
            await operation();
        }
        catch (Exception error)
        {
            // Validation failures thrown as IOException by the handlers reach the user through
            // this message too.
            notice.Text = L10n.Error(error.Message);
        }
        finally
        {
            busy = false;
            formHost.IsEnabled = true;
        }
    }
}

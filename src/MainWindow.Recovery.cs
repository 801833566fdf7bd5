using Microsoft.UI.Xaml;
using System.Text.Json.Nodes;

namespace DalviNia;

public sealed partial class MainWindow : Window
{
    AccountRecoveryWindow? accountRecoveryWindow;
    JsonObject? recoveryRequest;
    bool recoveryPrompted;
    bool recoveryPromptActive;

    Task ShowAccountRecoveryWindowAsync()
    {
        if (accountRecoveryWindow is not { } window) return Task.CompletedTask;
        // A reload shows the window again while the prompt is active; the handler is added once.
        if (!recoveryPromptActive) window.Closed += (_, _) => { accountRecoveryWindow = null; recoveryPromptActive = false; };
        recoveryPromptActive = true;
        window.Activate();
        Shell.ActivateWindow(window);
        return Task.CompletedTask;
    }

    async Task RegenerateAccountRecoveryAsync()
    {
        recoveryRequest = await core.Call("regeneratePairing", new JsonObject { ["recovery"] = true }) as JsonObject;
        if (accountRecoveryWindow is not null && recoveryRequest is not null)
            await accountRecoveryWindow.Load(recoveryRequest, ShowAccountRecoveryWindowAsync, RegenerateAccountRecoveryAsync, ApproveAccountRecoveryAsync);
    }

    async Task ApproveAccountRecoveryAsync()
    {
        var result = await core.Call("approveAccountRecovery", new JsonObject { ["passphrase"] = DeviceSecret.GetOrCreate() });
        await SaveRecovery(result as JsonObject);
        accountRecoveryWindow?.Close();
        await Refresh();
        if (AccountReady) Shell.ShowPanel();
    }

    /// <summary>
    /// Opens the recovery window once for a pending recovery request (the cancelled request, or
    /// else the current pairing), and closes it once the account is ready.
    /// </summary>
    async Task UpdateAccountRecoveryPromptAsync()
    {
        if (AccountReady)
        {
            accountRecoveryWindow?.Close();
            return;
        }
        var request = Bool(recoveryRequest, "recovery", false) ? recoveryRequest : Bool(pairing, "recovery", false) ? pairing : null;
        if (request is null || recoveryPrompted || accountRecoveryWindow is not null) return;
        recoveryPrompted = true;
        accountRecoveryWindow = new AccountRecoveryWindow();
        await accountRecoveryWindow.Load(request, ShowAccountRecoveryWindowAsync, RegenerateAccountRecoveryAsync, ApproveAccountRecoveryAsync);
    }
}

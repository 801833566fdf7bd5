/*
 * Windows-side helpers: the device description sent to the core, UI language selection, device
 * labels, a retryable import batch, and secrets kept in the Windows credential vault. DeviceSecret
 * stores two independent credentials under one scope, a vault unlock secret and a pending-session
 * wrapping key, each a base64 string of 32 random bytes. ImportBatch records progress on each
 * ImportItem, so calling Save again retries only unfinished items and skips steps already done.
 */
using System.Runtime.InteropServices;
using System.Text.Json.Nodes;
using Microsoft.UI;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Media.Imaging;
using Microsoft.Windows.AppLifecycle;
using WinRT.Interop;
using WinUIEx;
using Windows.Security.ExchangeActiveSyncProvisioning;
using Windows.Graphics.Imaging;
using Windows.Storage.Streams;
using Microsoft.Web.WebView2.Core;
using System.Text;
using System.Text.Json;
using Windows.Security.Credentials;

namespace DalviNia;

static class WindowsIdentity
{
    public static JsonObject Information()
    {
        var model = "";
        // Any failure reading the product name leaves model empty rather than failing the whole
        // description.
        try { model = new EasClientDeviceInformation().SystemProductName; } catch { }
        return new JsonObject { ["name"] = Environment.MachineName, ["model"] = model, ["platform"] = "windows", ["osVersion"] = Environment.OSVersion.VersionString };
    }
}
public static class WindowsLanguage
{
    /// <summary>
    /// Captured once at type initialization, before Apply overwrites CurrentUICulture, so Resolve
    /// keeps seeing the original system language.
    /// </summary>
    static readonly System.Globalization.CultureInfo systemCulture = System.Globalization.CultureInfo.CurrentUICulture;
    /// <summary>
    /// An explicit zh-Hans or en wins; otherwise the system language decides, so zh_TW becomes
    /// zh-TW and resolves to zh-Hans, while fr-FR resolves to en.
    /// </summary>
    public static string Resolve(string selection, string system)
        => selection is "zh-Hans" or "en" ? selection : system.Replace('_', '-').StartsWith("zh", StringComparison.OrdinalIgnoreCase) ? "zh-Hans" : "en";
    public static void Apply(string selection)
    {
        var culture = System.Globalization.CultureInfo.GetCultureInfo(Resolve(selection, systemCulture.Name) == "en" ? "en-US" : "zh-CN");
        System.Globalization.CultureInfo.CurrentUICulture = culture;
        System.Globalization.CultureInfo.CurrentCulture = culture;
        System.Globalization.CultureInfo.DefaultThreadCurrentUICulture = culture;
        System.Globalization.CultureInfo.DefaultThreadCurrentCulture = culture;
    }
}
public static class DevicePresentation
{
    /// <summary>
    /// Unknown platforms show the raw value, or a localized generic label when the field is
    /// missing.
    /// </summary>
    public static string Platform(JsonObject info) => info["platform"]?.ToString()?.ToLowerInvariant() switch
    { "ios" or "iphone" => "iPhone", "ipados" or "ipad" => "iPad", "mac" or "macos" => "Mac", "windows" => "Windows", "harmonyos" => "HarmonyOS", "web" => L10n.Text("浏览器"), _ => info["platform"]?.ToString() ?? L10n.Text("设备") };
    public static string Glyph(JsonObject info) => info["platform"]?.ToString()?.ToLowerInvariant() switch { "macos" or "linux" or "mac" or "windows" => "\uE770", "ipados" or "ipad" => "\uE70A", "web" => "\uE774", _ => "\uE8EA" };
    public static string Name(JsonObject info) => info["name"]?.ToString() is { Length: > 0 } value ? value : info["model"]?.ToString() is { Length: > 0 } model ? model : Platform(info);
    /// <summary>
    /// Drops empty parts and duplicates, so a model equal to the platform label appears once.
    /// </summary>
    public static string Summary(JsonObject info) => string.Join(" · ", new[] { Platform(info), info["model"]?.ToString() ?? "", info["osVersion"]?.ToString() ?? "" }.Where(x => x.Length > 0).Distinct());
    public static string Time(JsonNode? value)
    {
        // Zero, negative or unparseable timestamps show a dash; out-of-range values are caught the
        // same way.
        if (!long.TryParse(value?.ToString(), out var timestamp) || timestamp <= 0) return "—";
        try { return DateTimeOffset.FromUnixTimeMilliseconds(timestamp).ToLocalTime().ToString("g", System.Globalization.CultureInfo.CurrentCulture); } catch { return "—"; }
    }
}

public sealed class ImportItem
{
    public ImportItem(string name, string path, bool folder = false) { Name = name; Path = path; Folder = folder; Error = ""; }
    public string Name { get; }
    public string Path { get; }
    public bool Folder { get; }
    /// <summary>
    /// Set once the core has imported the item, so a retry after a failed group step does not
    /// import it again.
    /// </summary>
    public string? ClipId { get; set; }
    public string Error { get; set; }
    public bool Complete { get; set; }
}
public sealed class ImportBatch
{
    public ImportBatch(IReadOnlyList<ImportItem> items, string group) => (Items, Group) = (items, group);
    public IReadOnlyList<ImportItem> Items { get; }
    public string Group { get; }
    public async Task Save(Func<string, JsonObject, Task<JsonNode>> call)
    {
        // Each item fails on its own: its message goes into Error and the loop moves on, leaving
        // Complete false for the next Save.
        foreach (var item in Items.Where(x => !x.Complete))
            try
            {
                // A response without an id throws, and the message lands in that item's Error.
                if (item.ClipId is null)
                    item.ClipId = (await call(item.Folder ? "importFolder" : "importFile", new JsonObject { ["path"] = item.Path }))?["id"]?.ToString()
                        ?? throw new IOException(L10n.Text("Go 核心返回了无效响应"));
                if (Group.Length > 0) await call("group", new JsonObject { ["clipId"] = item.ClipId, ["name"] = Group });
                item.Complete = true; item.Error = "";
            }
            catch (Exception exception) { item.Error = exception.Message; }
    }
}
static class DeviceSecret
{
    const string Resource = "dev.cliper.vault-unlock";
    /// <summary>
    /// Used as the credential user name; together with the resource name it identifies each stored
    /// secret.
    /// </summary>
    static readonly string Scope = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "DalviNia", "vault");
    /// <summary>
    /// Returns null only for the COM error the catch filters on, which is treated as no stored
    /// credential; other errors propagate.
    /// </summary>
    public static string? Read()
    {
        var vault = new PasswordVault();
        try { var credential = vault.Retrieve(Resource, Scope); credential.RetrievePassword(); return credential.Password; }
        catch (COMException exception) when (exception.HResult == unchecked((int)0x80070490)) { return null; }
    }
    public static void Save(string value)
    {
        // Never overwrites an existing secret; SaveVerified is the replacing path.
        if (Read() is not null) return;
        new PasswordVault().Add(new PasswordCredential(Resource, Scope, value));
    }
    public static void SaveVerified(string value)
    {
        var vault = new PasswordVault();
        PasswordCredential? previous = null;
        var current = Read();
        if (current is not null) previous = new PasswordCredential(Resource, Scope, current);
        // Removes the old credential before adding the new one. If the add fails, the old one is
        // re-added before the exception is rethrown, so the vault is not left empty.
        if (previous is not null) vault.Remove(previous);
        try { vault.Add(new PasswordCredential(Resource, Scope, value)); }
        catch { if (previous is not null) vault.Add(previous); throw; }
    }
    public static string GetOrCreate()
    {
        var value = Read();
        if (value is not null) return value;
        value = Convert.ToBase64String(System.Security.Cryptography.RandomNumberGenerator.GetBytes(32));
        Save(value);
        return value;
    }
    public static string PendingKey()
    {
        const string resource = "dev.cliper.pending-session";
        var vault = new PasswordVault();
        try
        {
            var credential = vault.Retrieve(resource, Scope);
            credential.RetrievePassword();
            // A stored key that does not decode to exactly 32 bytes throws instead of being
            // replaced, and malformed base64 also throws.
            if (Convert.FromBase64String(credential.Password).Length != 32) throw new IOException("Invalid session wrapping key");
            return credential.Password;
        }
        catch (COMException exception) when (exception.HResult == unchecked((int)0x80070490))
        {
            var value = Convert.ToBase64String(System.Security.Cryptography.RandomNumberGenerator.GetBytes(32));
            vault.Add(new PasswordCredential(resource, Scope, value));
            return value;
        }
    }
    public static void ResetPendingKey()
    {
        const string resource = "dev.cliper.pending-session";
        var vault = new PasswordVault();
        // A missing old key is ignored; a fresh random key is always added afterwards.
        try { var old = vault.Retrieve(resource, Scope); vault.Remove(old); }
        catch (COMException exception) when (exception.HResult == unchecked((int)0x80070490)) { }
        vault.Add(new PasswordCredential(resource, Scope, Convert.ToBase64String(System.Security.Cryptography.RandomNumberGenerator.GetBytes(32))));
    }
}

// Stand-in for the real dalvinia core and its sync/sign-in server: the device's vault is plain JSON
// (DIR/vault.json), imported files and folders are copied to DIR/files/CLIP/NAME, and the device's
// identity is DIR/device.json.
using System.Runtime.InteropServices;
using System.Text.Json.Nodes;

sealed class CoreError(string message, JsonObject? payload = null) : Exception(message)
{
    public JsonObject? Payload { get; } = payload;
}

static class Json
{
    // Readable non-ASCII (the Chinese messages); control characters stay escaped, so a reply is one line.
    public static readonly System.Text.Json.JsonSerializerOptions Options = new() { Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
    public static string S(JsonNode? node) => node?.ToString() ?? "";
    public static bool B(JsonNode? node) => node?.ToString() == "true";
    public static long L(JsonNode? node) => long.TryParse(node?.ToString(), out var value) ? value : 0;
    public static long Now() => DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
    public static JsonArray Array(IEnumerable<JsonNode?> items) => new(items.Select(x => x?.DeepClone()).ToArray());
}

static class Store
{
    /// <summary>Writes a temporary file and moves it over the target, so readers see the old or the new file.</summary>
    public static void WriteAtomic(string path, string text)
    {
        var temporary = $"{path}.{Guid.NewGuid():N}.tmp";
        File.WriteAllText(temporary, text);
        File.Move(temporary, path, overwrite: true);
    }

    public static void Delete(string path)
    {
        if (File.Exists(path) || new FileInfo(path).LinkTarget != null) File.Delete(path);
        else if (Directory.Exists(path)) Directory.Delete(path, true);
    }

    /// <summary>Copies a file or a folder tree to target, replacing what is there.</summary>
    public static void Copy(string source, string target)
    {
        Delete(target);
        Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(target))!);
        if (File.Exists(source)) { File.Copy(source, target); return; }
        Directory.CreateDirectory(target);
        foreach (var entry in new DirectoryInfo(source).EnumerateFileSystemInfos())
            Copy(entry.FullName, Path.Combine(target, entry.Name));
    }

    public static bool Present(string path) => File.Exists(path) || Directory.Exists(path);

    /// <summary>True for symlinks and for anything that is neither a regular file nor a folder.</summary>
    public static bool Special(FileSystemInfo entry)
    {
        if (entry.LinkTarget != null) return true;
        if (entry is DirectoryInfo) return false;
        if (OperatingSystem.IsWindows()) return (entry.Attributes & (FileAttributes.Device | FileAttributes.ReparsePoint)) != 0;
        // .NET does not expose the file type on Unix, so lstat's st_mode is read (Linux x64/arm64 layouts).
        if (!OperatingSystem.IsLinux() || RuntimeInformation.ProcessArchitecture is not (Architecture.X64 or Architecture.Arm64)) return false;
        var buffer = new byte[256];
        try { if (lstat(entry.FullName, buffer) != 0) return false; } catch (EntryPointNotFoundException) { return false; }
        var mode = BitConverter.ToUInt32(buffer, RuntimeInformation.ProcessArchitecture == Architecture.X64 ? 24 : 16);
        return (mode & 0xF000) != 0x8000;
    }

    [DllImport("libc", SetLastError = true)]
    static extern int lstat(string path, byte[] buffer);
}

sealed class Vault
{
    public readonly string Dir;
    public JsonObject? Data;            // null while no local vault exists
    public bool Unlocked;               // a new process starts locked
    readonly JsonObject device;

    public Vault(string dir)
    {
        Dir = Path.GetFullPath(dir);
        Directory.CreateDirectory(Dir);
        var devicePath = Path.Combine(Dir, "device.json");
        device = File.Exists(devicePath) ? JsonNode.Parse(File.ReadAllText(devicePath))!.AsObject() : new JsonObject { ["id"] = "dev_" + Secrets.Token(8) };
        if (!File.Exists(devicePath)) SaveDevice();
        var vaultPath = Path.Combine(Dir, "vault.json");
        if (File.Exists(vaultPath)) Data = JsonNode.Parse(File.ReadAllText(vaultPath))!.AsObject();
    }

    public string DeviceId => Json.S(device["id"]);

    /// <summary>The device info last sent with requireAccount, else this machine's.</summary>
    public JsonObject DeviceInfo() => new()
    {
        ["id"] = DeviceId,
        ["name"] = device["info"]?["name"]?.ToString() ?? Environment.MachineName,
        ["model"] = device["info"]?["model"]?.ToString() ?? "",
        ["platform"] = device["info"]?["platform"]?.ToString() ?? (OperatingSystem.IsWindows() ? "windows" : OperatingSystem.IsMacOS() ? "macos" : "linux"),
        ["osVersion"] = device["info"]?["osVersion"]?.ToString() ?? Environment.OSVersion.VersionString,
    };

    public void SetDeviceInfo(JsonObject? info)
    {
        if (info == null) return;
        device["info"] = new JsonObject { ["name"] = Json.S(info["name"]), ["model"] = Json.S(info["model"]), ["platform"] = Json.S(info["platform"]), ["osVersion"] = Json.S(info["osVersion"]) };
        SaveDevice();
    }

    void SaveDevice() => Store.WriteAtomic(Path.Combine(Dir, "device.json"), device.ToJsonString());
    public void Save() => Store.WriteAtomic(Path.Combine(Dir, "vault.json"), Data!.ToJsonString());

    /// <summary>The vault's data for an action that needs the vault.</summary>
    public JsonObject Open() => Data != null && Unlocked ? Data : throw new CoreError("vault is locked");
    public bool Connected => Json.B(Data?["connected"]);
    public JsonArray Clips => Data!["clips"]!.AsArray();
    public JsonArray Groups => Data!["groups"]!.AsArray();
    public JsonArray Deletions => Data!["deletions"]!.AsArray();

    public JsonObject Clip(string id) =>
        Open()["clips"]!.AsArray().OfType<JsonObject>().FirstOrDefault(c => Json.S(c["id"]) == id) ?? throw new CoreError("clip not found");

    /// <summary>Where a file, image, svg or folder clip's copy lives; null for text clips.</summary>
    public string? FilePath(JsonObject clip) => clip["name"] is JsonNode name ? Path.Combine(Dir, "files", Json.S(clip["id"]), name.ToString()) : null;

    public JsonObject Output(JsonObject clip)
    {
        var copy = clip.DeepClone().AsObject();
        copy["localAvailable"] = FilePath(clip) is not string path || Store.Present(path);
        return copy;
    }

    public JsonObject Add(string type, string title, long size, string? name = null, string? text = null)
    {
        var clip = new JsonObject
        {
            ["id"] = Guid.NewGuid().ToString("N"), ["type"] = type, ["title"] = title, ["group"] = "",
            ["favourite"] = false, ["created"] = Json.Now(), ["size"] = size, ["version"] = 1,
        };
        if (text != null) clip["text"] = text;
        if (name != null) clip["name"] = name;
        Clips.Add(clip);
        return clip;
    }

    public void Remove(JsonObject clip)
    {
        Clips.Remove(clip);
        Store.Delete(Path.Combine(Dir, "files", Json.S(clip["id"])));
        if (!Deletions.Any(x => Json.S(x) == Json.S(clip["id"]))) Deletions.Add(Json.S(clip["id"]));
    }

    /// <summary>Gives this device the account's vault identity, unlocked and connected; local clips are kept.</summary>
    public void Adopt(JsonObject account, string recoveryKey, JsonNode verifier)
    {
        Data ??= new JsonObject
        {
            ["config"] = new JsonObject { ["captureEnabled"] = false, ["directPaste"] = false, ["retentionDays"] = 0 },
            ["groups"] = new JsonArray(), ["clips"] = new JsonArray(), ["deletions"] = new JsonArray(), ["lastSuccessAt"] = 0,
        };
        Data["vaultId"] = Json.S(account["vaultId"]);
        Data["accountId"] = Json.S(account["id"]);
        Data["email"] = Json.S(account["email"]);
        Data["recoveryKey"] = recoveryKey;
        Data["verifier"] = verifier.DeepClone();
        Data["connected"] = true;
        Data["status"] = "等待云端连接";
        Unlocked = true;
        Save();
    }

    public void Disconnect(string status)
    {
        if (Data == null) return;
        Data["connected"] = false;
        Data["status"] = status;
        Save();
    }

    /// <summary>The vault's recovery file: JSON that importRecovery accepts.</summary>
    public string RecoveryText() => new JsonObject
    {
        ["format"] = "dalvinia-recovery-v1", ["email"] = Json.S(Data!["email"]), ["accountId"] = Json.S(Data["accountId"]),
        ["vaultId"] = Json.S(Data["vaultId"]), ["recoveryKey"] = Json.S(Data["recoveryKey"]),
    }.ToJsonString();
}

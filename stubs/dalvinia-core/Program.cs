// Stand-in for the real dalvinia core and its sync/sign-in server: reads one JSON request a line on
// stdin and writes one JSON reply a line on stdout, as ../shared/core-protocol.md describes.
using System.IO.Compression;
using System.Text;
using System.Text.Json.Nodes;
using static Json;

var at = System.Array.IndexOf(args, "--vault-dir");
if (at < 0 || at + 1 >= args.Length) { Console.Error.WriteLine("usage: dalvinia-core --vault-dir DIR"); return 2; }
var vault = new Vault(args[at + 1]);
Server.Dir = Environment.GetEnvironmentVariable("DALVINIA_SERVER_DIR") is { Length: > 0 } serverDir
    ? Path.GetFullPath(serverDir) : Path.GetFullPath(Path.Combine(vault.Dir, "..", "server"));
var core = new Core(vault);
var input = new StreamReader(Console.OpenStandardInput(), new UTF8Encoding(false));
var output = new StreamWriter(Console.OpenStandardOutput(), new UTF8Encoding(false)) { AutoFlush = true, NewLine = "\n" };
while (input.ReadLine() is string line)
{
    if (line.Trim().Length == 0) continue;
    JsonNode? id = null;
    JsonObject reply;
    try
    {
        var request = JsonNode.Parse(line) as JsonObject ?? throw new CoreError("invalid request");
        id = request["id"]?.DeepClone();
        reply = new JsonObject { ["id"] = id, ["ok"] = true, ["data"] = core.Handle(S(request["action"]), request) };
    }
    catch (Exception error)
    {
        reply = new JsonObject { ["id"] = id?.DeepClone(), ["ok"] = false, ["error"] = error is System.Text.Json.JsonException ? "invalid request" : error.Message };
        if ((error as CoreError)?.Payload is JsonObject payload) reply["data"] = payload;
    }
    output.WriteLine(reply.ToJsonString(Json.Options));
}
return 0;

sealed partial class Core(Vault vault)
{
    const long KiB = 1024, MiB = 1024 * KiB, GiB = 1024 * MiB;
    static readonly string[] ImageTypes = ["png", "jpg", "jpeg", "gif", "webp", "bmp"];

    public JsonNode? Handle(string action, JsonObject a) => action switch
    {
        "status" => Status(),
        "requireAccount" => RequireAccount(a["deviceInfo"] as JsonObject),
        "unlock" => Unlock(S(a["passphrase"])),
        "config" => Config(a["values"] as JsonObject ?? []),
        "list" => List(),
        "sync" => Sync(),
        "addText" => AddText(S(a["text"])),
        "importFile" => ImportFile(S(a["path"])),
        "importFolder" => ImportFolder(S(a["path"])),
        "group" => Group(S(a["clipId"]), S(a["name"]).Trim()),
        "favourite" => Favourite(S(a["clipId"]), a["value"]),
        "delete" => Delete(S(a["clipId"])),
        "preview" => Preview(S(a["clipId"])),
        "export" => Export(S(a["clipId"]), S(a["path"])),
        "imageThumbnail" => Thumbnail(S(a["clipId"])),
        "requestCode" => RequestCode(S(a["endpoint"]), S(a["email"]).Trim()),
        "autoConnect" => SignIn(a, byCode: true),
        "passwordConnect" => SignIn(a, byCode: false),
        "restorePendingSession" => RestoreSession(S(a["text"]), S(a["passphrase"])),
        "exportPendingSession" => ExportSession(S(a["passphrase"])),
        "pairingStatus" => PairingStatus(),
        "regeneratePairing" => RegeneratePairing(),
        "cancelPairing" => CancelPairing(),
        "approveAccountRecovery" => ApproveAccountRecovery(S(a["passphrase"])),
        "vaultReset" or "disconnect" => Disconnect(),
        "pairingRequest" => PairingRequest(S(a["code"])),
        "approvePairing" => Approve(Secrets.Normalize(S(a["code"])), S(a["passphrase"]), null),
        "approvePairingQR" => ApproveQR(S(a["text"]), S(a["passphrase"])),
        "devices" => Devices(),
        "revoke" => Revoke(S(a["deviceId"]), S(a["passphrase"])),
        "pairingGrants" => OnAccount((_, account) => new JsonObject { ["requests"] = account["grants"]!.DeepClone() }),
        "cancelPairingBrowserGrant" => CancelGrant(S(a["grantId"])),
        "exportRecovery" => ExportRecovery(S(a["passphrase"])),
        "importRecovery" => ImportRecovery(S(a["text"]), S(a["passphrase"])),
        "backupVault" => Backup(S(a["path"])),
        "recoverVault" => RecoverVault(S(a["path"])),
        "importData" => ImportData(S(a["path"])),
        "requestAccountDeletion" => RequestAccountDeletion(B(a["confirm"])),
        _ => throw new CoreError($"unknown action: {action}"),
    };

    JsonObject Status()
    {
        var data = vault.Data;
        var status = new JsonObject
        {
            ["exists"] = data != null,
            ["unlocked"] = vault.Unlocked,
            ["config"] = ConfigObject(),
            ["vaultId"] = S(data?["vaultId"]),
            ["status"] = data?["status"]?.ToString() ?? "等待云端连接",
            ["lastSuccessAt"] = L(data?["lastSuccessAt"]),
            ["groups"] = vault.Unlocked ? vault.Groups.DeepClone() : new JsonArray(),
        };
        if (session?["pairing"] is JsonObject pairing && !B(session["withdrawn"])) status["pendingPairing"] = pairing.DeepClone();
        return status;
    }

    JsonObject ConfigObject()
    {
        var data = vault.Data;
        return new JsonObject
        {
            ["email"] = data?["email"]?.ToString() ?? S(session?["email"]),
            ["connected"] = vault.Connected,
            ["accountId"] = S(data?["accountId"]),
            ["captureEnabled"] = B(data?["config"]?["captureEnabled"]),
            ["directPaste"] = B(data?["config"]?["directPaste"]),
            ["retentionDays"] = L(data?["config"]?["retentionDays"]),
        };
    }

    JsonObject Unlock(string passphrase)
    {
        CheckPassphrase(passphrase);
        vault.Unlocked = true;
        return [];
    }

    JsonObject Config(JsonObject values)
    {
        var config = vault.Open()["config"]!.AsObject();
        var changes = new JsonObject();
        foreach (var (key, value) in values)
        {
            if (key is "captureEnabled" or "directPaste" && bool.TryParse(value?.ToString(), out var flag)) changes[key] = flag;
            else if (key == "retentionDays")
                changes[key] = double.TryParse(value?.ToString(), System.Globalization.CultureInfo.InvariantCulture, out var days) && days is 0 or 7 or 30 or 90
                    ? (int)days : throw new CoreError("invalid retention period");
            else throw new CoreError($"不允许修改此设置：{key}");
        }
        foreach (var (key, value) in changes) config[key] = value?.DeepClone();
        Prune(vault.Clips, vault.Deletions);
        vault.Save();
        return ConfigObject();
    }

    /// <summary>Drops non-favourite clips older than the retention period; the deletions sync.</summary>
    void Prune(JsonArray clips, JsonArray deletions)
    {
        var days = L(vault.Data!["config"]!["retentionDays"]);
        if (days == 0) return;
        var cutoff = Now() - days * 86_400_000;
        foreach (var clip in clips.OfType<JsonObject>().Where(c => !B(c["favourite"]) && L(c["created"]) < cutoff).ToList())
        {
            clips.Remove(clip);
            Store.Delete(Path.Combine(vault.Dir, "files", S(clip["id"])));
            if (!deletions.Any(x => S(x) == S(clip["id"]))) deletions.Add(S(clip["id"]));
        }
    }

    JsonArray List()
    {
        vault.Open();
        Prune(vault.Clips, vault.Deletions);
        vault.Save();
        return new JsonArray(vault.Clips.OfType<JsonObject>().OrderByDescending(c => L(c["created"])).Select(c => (JsonNode)vault.Output(c)).ToArray());
    }

    JsonObject AddText(string text)
    {
        vault.Open();
        var size = Encoding.UTF8.GetByteCount(text);
        if (size == 0 || size > 32 * KiB) throw new CoreError("text must be nonempty and at most 32 KiB");
        var lines = text.Split('\n').Select(x => x.Trim()).ToList();
        // Code: several lines of which at least two end like statements or blocks.
        var code = lines.Count > 1 && lines.Count(x => x.EndsWith('{') || x.EndsWith('}') || x.EndsWith(';')) >= 2;
        var title = lines.FirstOrDefault(x => x.Length > 0) ?? "";
        var clip = vault.Add(code ? "code" : "text", title.Length > 80 ? title[..80] : title, size, text: text);
        vault.Save();
        return new JsonObject { ["id"] = clip["id"]!.DeepClone() };
    }

    JsonObject ImportFile(string path)
    {
        vault.Open();
        var file = new FileInfo(path.Length > 0 ? path : ".");
        if (!file.Exists || Store.Special(file) || file.Length > GiB) throw new CoreError("only regular files at most 1 GiB may be imported");
        var extension = file.Extension.TrimStart('.').ToLowerInvariant();
        var type = ImageTypes.Contains(extension) ? "image" : extension == "svg" ? "svg" : "file";
        var clip = vault.Add(type, file.Name, file.Length, name: file.Name);
        Store.Copy(file.FullName, vault.FilePath(clip)!);
        vault.Save();
        return new JsonObject { ["id"] = clip["id"]!.DeepClone() };
    }

    JsonObject ImportFolder(string path)
    {
        vault.Open();
        if (path.Length == 0) throw new CoreError("real folder required");
        var folder = new DirectoryInfo(Path.TrimEndingDirectorySeparator(Path.GetFullPath(path)));
        if (!folder.Exists || folder.LinkTarget != null) throw new CoreError("real folder required");
        long size = 0, entries = 0;
        void Walk(DirectoryInfo directory)
        {
            foreach (var entry in directory.EnumerateFileSystemInfos())
            {
                if (++entries > 200) throw new CoreError("folder exceeds 200 entries");
                if (Store.Special(entry)) throw new CoreError("folder contains symlink or special file");
                if (entry is DirectoryInfo child) Walk(child); else size += ((FileInfo)entry).Length;
            }
        }
        Walk(folder);
        var clip = vault.Add("folder", folder.Name, size, name: folder.Name);
        Store.Copy(folder.FullName, vault.FilePath(clip)!);
        vault.Save();
        return new JsonObject { ["id"] = clip["id"]!.DeepClone() };
    }

    JsonObject Group(string clipId, string name)
    {
        vault.Open();
        if (clipId.Length > 0 && name.Length == 0)
        {
            var ungrouped = vault.Clip(clipId);
            ungrouped["group"] = "";
            ungrouped["version"] = L(ungrouped["version"]) + 1;
            vault.Save();
            return [];
        }
        if (name.Length is < 1 or > 80) throw new CoreError("group must contain 1 to 80 characters");
        var known = vault.Groups.Any(x => S(x) == name);
        if (clipId.Length == 0)
        {
            if (known) throw new CoreError("group already exists");
        }
        else
        {
            var clip = vault.Clip(clipId);
            clip["group"] = name;
            clip["version"] = L(clip["version"]) + 1;
        }
        if (!known) vault.Groups.Add(name);
        vault.Save();
        return [];
    }

    JsonObject Favourite(string clipId, JsonNode? value)
    {
        var clip = vault.Clip(clipId);
        clip["favourite"] = value == null ? !B(clip["favourite"]) : B(value);
        clip["version"] = L(clip["version"]) + 1;
        vault.Save();
        return [];
    }

    JsonObject Delete(string clipId)
    {
        vault.Remove(vault.Clip(clipId));
        vault.Save();
        return [];
    }

    JsonObject Preview(string clipId)
    {
        var clip = vault.Clip(clipId);
        if (S(clip["type"]) is "text" or "code") return new JsonObject { ["text"] = S(clip["text"]) };
        if (vault.FilePath(clip) is not string path || !File.Exists(path) || new FileInfo(path).Length > 25 * MiB || S(clip["type"]) == "image") return [];
        // Text-like: valid UTF-8 without NUL characters.
        var bytes = File.ReadAllBytes(path);
        if (bytes.Contains((byte)0)) return [];
        try { return new JsonObject { ["document"] = new JsonObject { ["text"] = new UTF8Encoding(false, true).GetString(bytes) } }; }
        catch (DecoderFallbackException) { return []; }
    }

    JsonObject Export(string clipId, string path)
    {
        var clip = vault.Clip(clipId);
        path = Path.GetFullPath(path);
        var source = vault.FilePath(clip);
        if (source != null && !Store.Present(source)) throw new CoreError("attachment incomplete");
        if (source != null) Store.Copy(source, path);
        else
        {
            Store.Delete(path);
            Directory.CreateDirectory(Path.GetDirectoryName(path)!);
            File.WriteAllText(path, S(clip["text"]));
        }
        return new JsonObject { ["path"] = path };
    }

    JsonObject Thumbnail(string clipId)
    {
        var clip = vault.Clip(clipId);
        return S(clip["type"]) == "image" && vault.FilePath(clip) is string path && File.Exists(path)
            ? new JsonObject { ["bytes"] = Convert.ToBase64String(File.ReadAllBytes(path)) } : [];
    }

    // A .cliper backup is a zip of vault.json and files/.
    JsonObject Backup(string path)
    {
        var data = vault.Open();
        Store.Delete(path);
        using var zip = ZipFile.Open(path, ZipArchiveMode.Create);
        using (var writer = new StreamWriter(zip.CreateEntry("vault.json").Open())) writer.Write(data.ToJsonString());
        var files = new DirectoryInfo(Path.Combine(vault.Dir, "files"));
        if (files.Exists)
            foreach (var entry in files.EnumerateFileSystemInfos("*", SearchOption.AllDirectories))
            {
                var name = Path.GetRelativePath(vault.Dir, entry.FullName).Replace('\\', '/');
                if (entry is FileInfo) zip.CreateEntryFromFile(entry.FullName, name); else zip.CreateEntry(name + "/");
            }
        return [];
    }

    static JsonObject ReadBackup(ZipArchive zip)
    {
        try
        {
            using var reader = new StreamReader(zip.GetEntry("vault.json")!.Open());
            var data = JsonNode.Parse(reader.ReadToEnd())!.AsObject();
            return data["vaultId"] != null && data["clips"] is JsonArray ? data : throw new InvalidDataException();
        }
        catch (Exception e) when (e is not CoreError) { throw new CoreError("invalid vault file"); }
    }

    static ZipArchive OpenBackup(string path)
    {
        try { return ZipFile.OpenRead(path); }
        catch (Exception e) when (e is InvalidDataException or IOException) { throw new CoreError("invalid vault file"); }
    }

    JsonObject ImportData(string path)
    {
        vault.Open();
        using var zip = OpenBackup(path);
        var backup = ReadBackup(zip);
        foreach (var clip in backup["clips"]!.AsArray().OfType<JsonObject>())
        {
            var id = S(clip["id"]);
            var mine = vault.Clips.OfType<JsonObject>().FirstOrDefault(c => S(c["id"]) == id);
            if (vault.Deletions.Any(x => S(x) == id) || mine != null && L(mine["version"]) >= L(clip["version"])) continue;
            if (mine != null) vault.Clips.Remove(mine);
            vault.Clips.Add(clip.DeepClone());
            foreach (var entry in zip.Entries.Where(e => e.FullName.StartsWith($"files/{id}/")))
            {
                var target = Path.GetFullPath(Path.Combine(vault.Dir, entry.FullName));
                if (!target.StartsWith(Path.Combine(vault.Dir, "files") + Path.DirectorySeparatorChar)) throw new CoreError("unsafe relative path");
                Directory.CreateDirectory(Path.GetDirectoryName(target)!);
                if (!entry.FullName.EndsWith('/')) entry.ExtractToFile(target, true);
            }
        }
        foreach (var group in backup["groups"]?.AsArray() ?? [])
            if (!vault.Groups.Any(x => S(x) == S(group))) vault.Groups.Add(S(group));
        Prune(vault.Clips, vault.Deletions);
        vault.Save();
        return [];
    }
}

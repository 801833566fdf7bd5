// Stand-in for the real dalvinia core and its sync/sign-in server: sign-in, pairing between devices
// of one account, devices, recovery and sync, all played against the shared server folder.
using System.Text.Json.Nodes;
using static Json;

sealed partial class Core
{
    const long PairingLife = 5 * 60_000, CodeLife = 10 * 60_000;
    const string Gone = "授权请求已失效", SignedOut = "已退出云同步；本机历史保留", NotConnected = "请先登录并完成云端同步";

    // The pending sign-in (pairing in progress) lives only in memory:
    // {accountId, email, deviceId, verifier, code, pairing, withdrawn}.
    JsonObject? session;

    // ---- the server-side view of this device's account ----

    static IEnumerable<JsonObject> Devices(JsonObject account) => account["devices"]!.AsArray().OfType<JsonObject>();
    static JsonObject? Device(JsonObject account, string id) => Devices(account).FirstOrDefault(d => S(d["id"]) == id);
    /// <summary>Whether another, non-revoked authorized device could approve this one.</summary>
    bool HasActiveDevice(JsonObject account) => Devices(account).Any(d => !B(d["revoked"]) && S(d["id"]) != vault.DeviceId);

    /// <summary>This device's account if it may still use it; otherwise the vault is disconnected with the reason.</summary>
    JsonObject? CheckAccount(JsonObject s)
    {
        if (!vault.Connected) return null;
        var account = Server.Account(s, S(vault.Data!["accountId"]));
        var device = account == null ? null : Device(account, vault.DeviceId);
        var problem = account == null ? "unauthorized"
            : S(account["vaultId"]) != S(vault.Data["vaultId"]) ? "云端资料库身份发生变化，请重新登录并授权"
            : device == null ? "授权失效，请重新连接账户"
            : B(device["revoked"]) ? "device_revoked" : null;
        if (problem == null) return account;
        vault.Disconnect(problem);
        return null;
    }

    JsonObject ActiveAccount(JsonObject s) =>
        vault.Connected ? CheckAccount(s) ?? throw new CoreError(S(vault.Data!["status"])) : throw new CoreError(NotConnected);

    T OnAccount<T>(Func<JsonObject, JsonObject, T> action) => Server.Update(s => action(s, ActiveAccount(s)));

    static JsonObject Describe(JsonObject device, JsonObject info)
    {
        foreach (var key in new[] { "name", "model", "platform", "osVersion" }) device[key] = S(info[key]);
        device["lastSeen"] = Now();
        return device;
    }

    static void Authorize(JsonObject account, JsonObject info)
    {
        var device = Device(account, S(info["id"]));
        if (device == null) account["devices"]!.AsArray().Add(device = new JsonObject { ["id"] = S(info["id"]) });
        Describe(device, info)["authorizedAt"] = Now();
        device["revoked"] = false;
    }

    void CheckPassphrase(string passphrase)
    {
        if (vault.Data == null || !Secrets.Check(vault.Data["verifier"], passphrase)) throw new CoreError("unable to unlock vault");
    }

    /// <summary>Taking another vault identity needs the passphrase of the local vault, if there is one.</summary>
    void CheckJoin(string passphrase)
    {
        if (vault.Data != null && !Secrets.Check(vault.Data["verifier"], passphrase)) throw new CoreError("unlock existing vault before joining");
    }

    JsonObject RequireAccount(JsonObject? deviceInfo)
    {
        vault.SetDeviceInfo(deviceInfo);
        if (vault.Connected)
            Server.Update(s =>
            {
                if (CheckAccount(s) is JsonObject account && Device(account, vault.DeviceId) is JsonObject device) Describe(device, vault.DeviceInfo());
                return 0;
            });
        return Status();
    }

    // ---- sync ----

    JsonObject Sync()
    {
        vault.Open();
        if (!vault.Connected) throw new CoreError(NotConnected);
        Server.Update(s => { if (CheckAccount(s) is JsonObject account) Merge(account); return 0; });
        return Status();
    }

    /// <summary>Merges clips (higher version wins), groups and deletions both ways, with the files.</summary>
    void Merge(JsonObject account)
    {
        var data = vault.Open();
        var deletions = new JsonArray(vault.Deletions.Concat(account["deletions"]!.AsArray()).Select(S).Distinct().Select(x => (JsonNode)x).ToArray());
        var clips = new Dictionary<string, JsonObject>();
        foreach (var clip in account["clips"]!.AsArray().Concat(vault.Clips).OfType<JsonObject>())
            if (!clips.TryGetValue(S(clip["id"]), out var other) || L(clip["version"]) > L(other["version"])) clips[S(clip["id"])] = clip;
        var merged = Json.Array(clips.Values.Where(c => !deletions.Any(d => S(d) == S(c["id"]))).OrderBy(c => L(c["created"])));
        Prune(merged, deletions);
        var blobs = Server.BlobDir(S(account["id"]));
        foreach (var id in deletions.Select(S))
        {
            Store.Delete(Path.Combine(blobs, id));
            Store.Delete(Path.Combine(vault.Dir, "files", id));
        }
        foreach (var clip in merged.OfType<JsonObject>().Where(c => c["name"] != null))
        {
            var local = vault.FilePath(clip)!;
            var remote = Path.Combine(blobs, S(clip["id"]), S(clip["name"]));
            if (Store.Present(local) && !Store.Present(remote)) Store.Copy(local, remote);
            else if (!Store.Present(local) && Store.Present(remote)) Store.Copy(remote, local);
        }
        var groups = Json.Array(vault.Groups.Concat(account["groups"]!.AsArray()).Select(S).Distinct().Select(x => (JsonNode)x));
        account["clips"] = merged.DeepClone();
        account["groups"] = groups.DeepClone();
        account["deletions"] = deletions.DeepClone();
        data["clips"] = merged;
        data["groups"] = groups;
        data["deletions"] = deletions;
        data["lastSuccessAt"] = Now();
        data["status"] = "已同步";
        vault.Save();
    }

    // ---- sign-in ----

    JsonObject RequestCode(string endpoint, string email)
    {
        if (email.Length == 0) throw new CoreError("请填写邮箱");
        var code = Secrets.EmailCode();
        return Server.Update(s =>
        {
            var codes = Server.List(s, "codes");
            foreach (var old in codes.OfType<JsonObject>().Where(x => S(x["endpoint"]) == endpoint && S(x["email"]) == email.ToLowerInvariant()).ToList()) codes.Remove(old);
            codes.Add(new JsonObject { ["endpoint"] = endpoint, ["email"] = email.ToLowerInvariant(), ["code"] = code, ["expiresAt"] = Now() + CodeLife });
            Server.Mail(email, code);
            return new JsonObject();
        });
    }

    JsonObject SignIn(JsonObject a, bool byCode)
    {
        string email = S(a["email"]).Trim().ToLowerInvariant(), password = S(a["password"]), code = S(a["code"]).Trim(), endpoint = S(a["endpoint"]);
        string passphrase = S(a["passphrase"]);
        if (email.Length == 0) throw new CoreError("invalid_credentials");
        if (passphrase.Length == 0) throw new CoreError("unable to unlock vault");
        return Server.Update(s =>
        {
            var account = Server.AccountByEmail(s, email);
            if (byCode)
            {
                if (!Server.TakeCode(s, endpoint, email, code)) throw new CoreError("invalid_credentials");
                if (account?["password"] == null)
                {
                    var token = Secrets.Token();
                    Server.List(s, "tokens").Add(new JsonObject { ["token"] = token, ["email"] = email, ["expiresAt"] = Now() + CodeLife });
                    return new JsonObject { ["passwordSetupRequired"] = true, ["verificationToken"] = token };
                }
            }
            else if (code.Length > 0 || account == null)
            {
                // A verification token or an e-mail code sets the password first; a new e-mail creates the account.
                if (code.Length > 0 && !Server.TakeToken(s, email, code) && !Server.TakeCode(s, endpoint, email, code)) throw new CoreError("invalid_credentials");
                if (password.Length == 0) throw new CoreError("invalid_credentials");
                account ??= Server.NewAccount(s, email);
                account["password"] = Secrets.Verifier(password);
            }
            else if (!Secrets.Check(account["password"], password)) throw new CoreError("invalid_credentials");
            return Connect(s, account!, passphrase);
        });
    }

    /// <summary>The first device creates the vault, a device of the vault reconnects, any other device asks to pair.</summary>
    JsonObject Connect(JsonObject s, JsonObject account, string passphrase)
    {
        var data = vault.Data;
        var device = Device(account, vault.DeviceId);
        if (data != null && S(data["vaultId"]) == S(account["vaultId"]) && device != null && !B(device["revoked"]))
        {
            CheckPassphrase(passphrase);
            DropSession(s);
            vault.Adopt(account, S(data["recoveryKey"]), data["verifier"]!);
            device["lastSeen"] = Now();
            Merge(account);
            return [];
        }
        CheckJoin(passphrase);
        DropSession(s);
        if (S(account["vaultId"]).Length == 0)
        {
            var key = Secrets.Token(32);
            account["vaultId"] = "vault_" + Secrets.Token(8);
            account["recoveryHash"] = Secrets.Sha(key);
            Authorize(account, vault.DeviceInfo());
            vault.Adopt(account, key, Secrets.Verifier(passphrase));
            Merge(account);
            return new JsonObject { ["recovery"] = vault.RecoveryText() };
        }
        var pairing = NewPairing(s, account);
        session = new JsonObject
        {
            ["accountId"] = S(account["id"]), ["email"] = S(account["email"]), ["deviceId"] = vault.DeviceId,
            ["verifier"] = Secrets.Verifier(passphrase), ["code"] = S(pairing["code"]), ["pairing"] = PairingOut(pairing), ["withdrawn"] = false,
        };
        return new JsonObject { ["pairing"] = PairingOut(pairing) };
    }

    // ---- the pending sign-in session ----

    JsonObject NewPairing(JsonObject s, JsonObject account)
    {
        var now = Now();
        var pairing = new JsonObject
        {
            ["code"] = Secrets.PairingCode(), ["fingerprint"] = Secrets.Fingerprint(), ["accountId"] = S(account["id"]), ["deviceId"] = vault.DeviceId,
            ["device"] = vault.DeviceInfo(), ["requestedAt"] = now, ["expiresAt"] = now + PairingLife, ["state"] = "waiting",
            ["approved"] = false, ["recovery"] = !HasActiveDevice(account), ["withdrawn"] = false,
        };
        Server.List(s, "pairings").Add(pairing);
        return pairing;
    }

    static JsonObject PairingOut(JsonObject p, string? state = null) => new()
    {
        ["code"] = S(p["code"]), ["fingerprint"] = S(p["fingerprint"]), ["qrCode"] = $"cliper-pair-v1:{S(p["code"])}:{S(p["fingerprint"])}",
        ["state"] = state ?? (!B(p["approved"]) && L(p["expiresAt"]) <= Now() ? "expired" : S(p["state"])),
        ["approved"] = B(p["approved"]), ["recovery"] = B(p["recovery"]), ["expiresAt"] = L(p["expiresAt"]), ["serverOffset"] = 0,
        ["device"] = p["device"]?.DeepClone(), ["requestedAt"] = L(p["requestedAt"]),
    };

    JsonObject? SessionPairing(JsonObject s) => session == null ? null : Server.List(s, "pairings").OfType<JsonObject>()
        .FirstOrDefault(p => S(p["code"]) == S(session["code"]) && S(p["deviceId"]) == S(session["deviceId"]) && S(p["accountId"]) == S(session["accountId"]));

    void DropSession(JsonObject s)
    {
        if (SessionPairing(s) is JsonObject pairing) Server.List(s, "pairings").Remove(pairing);
        session = null;
    }

    JsonNode ExportSession(string passphrase)
    {
        var sealedText = Secrets.Seal(session?.ToJsonString() ?? "", passphrase); // also checks the key
        return session == null ? "" : sealedText;
    }

    JsonObject RestoreSession(string text, string passphrase)
    {
        session = null;
        if (text.Length == 0) return [];
        JsonObject restored;
        try { restored = JsonNode.Parse(Secrets.Open(text, passphrase))!.AsObject(); }
        catch (System.Text.Json.JsonException) { throw new CoreError("invalid key or nonce"); }
        session = restored;
        // A pairing the server no longer holds is dropped.
        Server.Update(s => { if (SessionPairing(s) == null || S(session["deviceId"]) != vault.DeviceId) session = null; return 0; });
        return [];
    }

    JsonObject PairingStatus()
    {
        if (session == null) throw new CoreError(Gone);
        return Server.Update(s =>
        {
            var pairing = SessionPairing(s);
            var account = Server.Account(s, S(session["accountId"]));
            if (pairing == null || account == null)
            {
                var last = session["pairing"]!.DeepClone().AsObject();
                last["state"] = "expired";
                session = null;
                return last;
            }
            pairing["recovery"] = !HasActiveDevice(account);
            if (!B(pairing["approved"])) return (session["pairing"] = PairingOut(pairing)).DeepClone().AsObject();
            // Approved: this device gets the vault, connected, unlocked and synced.
            vault.Adopt(account, S(pairing["recoveryKey"]), session["verifier"]!);
            Server.List(s, "pairings").Remove(pairing);
            session = null;
            Merge(account);
            return PairingOut(pairing, "restored");
        });
    }

    JsonObject RegeneratePairing()
    {
        if (session == null) throw new CoreError(Gone);
        return Server.Update(s =>
        {
            var account = Server.Account(s, S(session["accountId"]));
            if (SessionPairing(s) is JsonObject old) Server.List(s, "pairings").Remove(old);
            if (account == null) { session = null; throw new CoreError(Gone); }
            var pairing = NewPairing(s, account);
            session["code"] = S(pairing["code"]);
            session["withdrawn"] = false;
            return (session["pairing"] = PairingOut(pairing)).DeepClone().AsObject();
        });
    }

    JsonObject CancelPairing()
    {
        if (session == null) return new JsonObject { ["recovery"] = false, ["code"] = "", ["expiresAt"] = 0, ["serverOffset"] = 0 };
        return Server.Update(s =>
        {
            var pairing = SessionPairing(s);
            var account = Server.Account(s, S(session["accountId"]));
            var recovery = pairing != null && account != null && !HasActiveDevice(account);
            var result = new JsonObject { ["recovery"] = recovery, ["code"] = S(session["code"]), ["expiresAt"] = L(session["pairing"]?["expiresAt"]), ["serverOffset"] = 0 };
            if (recovery)
            {
                // The pairing is withdrawn; it stays on the server as the account-recovery request.
                var expiresAt = Now() + PairingLife;
                pairing!["withdrawn"] = true;
                session["withdrawn"] = true;
                pairing["expiresAt"] = expiresAt;
                result["expiresAt"] = expiresAt;
            }
            else DropSession(s);
            return result;
        });
    }

    JsonObject ApproveAccountRecovery(string passphrase)
    {
        if (session == null) throw new CoreError(Gone);
        CheckJoin(passphrase);
        return Server.Update(s =>
        {
            var pairing = SessionPairing(s);
            var account = Server.Account(s, S(session["accountId"]));
            if (pairing == null || account == null || HasActiveDevice(account) || L(pairing["expiresAt"]) <= Now()) throw new CoreError(Gone);
            // A new vault: the account's history, which no device can decrypt any more, is dropped.
            var key = Secrets.Token(32);
            account["vaultId"] = "vault_" + Secrets.Token(8);
            account["recoveryHash"] = Secrets.Sha(key);
            account["clips"] = new JsonArray();
            account["groups"] = new JsonArray();
            account["deletions"] = new JsonArray();
            Store.Delete(Server.BlobDir(S(account["id"])));
            Authorize(account, vault.DeviceInfo());
            DropSession(s);
            vault.Adopt(account, key, Secrets.Verifier(passphrase));
            Merge(account);
            return new JsonObject { ["recovery"] = vault.RecoveryText() };
        });
    }

    JsonObject Disconnect()
    {
        if (session != null) Server.Update(s => { DropSession(s); return 0; });
        vault.Disconnect(SignedOut);
        return Status();
    }

    // ---- the authorized device's side ----

    JsonObject? FindPairing(JsonObject s, JsonObject account, string code) => Server.List(s, "pairings").OfType<JsonObject>().FirstOrDefault(p =>
        S(p["code"]) == code && S(p["accountId"]) == S(account["id"]) && !B(p["approved"]) && !B(p["withdrawn"]) && L(p["expiresAt"]) > Now());

    /// <summary>Another device's waiting pairing, marked confirming.</summary>
    JsonObject PairingRequest(string code) => OnAccount((s, account) =>
    {
        var pairing = FindPairing(s, account, Secrets.Normalize(code)) ?? throw new CoreError(Gone);
        pairing["state"] = "confirming";
        return new JsonObject { ["code"] = S(pairing["code"]), ["fingerprint"] = S(pairing["fingerprint"]), ["device"] = pairing["device"]!.DeepClone(), ["requestedAt"] = L(pairing["requestedAt"]) };
    });

    JsonObject Approve(string code, string passphrase, string? fingerprint)
    {
        CheckPassphrase(passphrase);
        return OnAccount((s, account) =>
        {
            var pairing = FindPairing(s, account, code);
            if (pairing == null || fingerprint != null && S(pairing["fingerprint"]) != fingerprint) throw new CoreError(Gone);
            pairing["approved"] = true;
            pairing["recoveryKey"] = S(vault.Data!["recoveryKey"]);
            Authorize(account, pairing["device"]!.AsObject());
            return new JsonObject();
        });
    }

    JsonObject ApproveQR(string text, string passphrase)
    {
        var parts = text.Trim().Split(':');
        if (parts.Length != 3 || parts[0] != "cliper-pair-v1" || parts[2].Length != 16 || !parts[2].All(Uri.IsHexDigit)) throw new CoreError("无效的设备授权二维码");
        return Approve(Secrets.Normalize(parts[1]), passphrase, parts[2].ToUpperInvariant());
    }

    JsonObject Devices() => OnAccount((_, account) => new JsonObject
    {
        ["devices"] = new JsonArray(Devices(account).Select(d =>
        {
            var device = d.DeepClone().AsObject();
            device["current"] = S(d["id"]) == vault.DeviceId;
            return (JsonNode)device;
        }).ToArray()),
    });

    JsonObject Revoke(string deviceId, string passphrase)
    {
        CheckPassphrase(passphrase);
        if (deviceId == vault.DeviceId) throw new CoreError("当前设备请使用退出云同步");
        return OnAccount((_, account) =>
        {
            (Device(account, deviceId) ?? throw new CoreError("device not found"))["revoked"] = true;
            return new JsonObject();
        });
    }

    JsonObject CancelGrant(string id) => OnAccount((_, account) =>
    {
        var grants = account["grants"]!.AsArray();
        grants.Remove(grants.OfType<JsonObject>().FirstOrDefault(g => S(g["id"]) == id) ?? throw new CoreError(Gone));
        return new JsonObject();
    });

    // ---- recovery, backups and account deletion ----

    JsonObject ExportRecovery(string passphrase)
    {
        CheckPassphrase(passphrase);
        return new JsonObject { ["recovery"] = vault.RecoveryText() };
    }

    /// <summary>Connects this device to the account vault whose recovery key is given, without pairing.</summary>
    void Recover(JsonObject identity, JsonNode verifier, bool merge)
    {
        if (session != null && S(session["accountId"]) != S(identity["accountId"])) throw new CoreError("恢复文件不属于当前账户资料库");
        Server.Update(s =>
        {
            var account = Server.Account(s, S(identity["accountId"]));
            if (account == null || S(account["vaultId"]) != S(identity["vaultId"]) || S(account["recoveryHash"]) != Secrets.Sha(S(identity["recoveryKey"])))
                throw new CoreError("恢复文件不属于当前账户资料库");
            Authorize(account, vault.DeviceInfo());
            DropSession(s);
            vault.Adopt(account, S(identity["recoveryKey"]), verifier);
            if (merge) Merge(account);
            return 0;
        });
    }

    JsonObject ImportRecovery(string text, string passphrase)
    {
        JsonObject identity;
        try { identity = JsonNode.Parse(text)!.AsObject(); } catch (Exception) { throw new CoreError("invalid vault file"); }
        if (S(identity["format"]) != "dalvinia-recovery-v1") throw new CoreError("invalid vault file");
        if (S(vault.Data?["vaultId"]) != S(identity["vaultId"])) CheckJoin(passphrase);
        Recover(identity, Secrets.Verifier(passphrase), merge: true);
        return [];
    }

    JsonObject RecoverVault(string path)
    {
        using var zip = OpenBackup(path);
        var backup = ReadBackup(zip);
        if (vault.Data != null && !vault.Unlocked && S(vault.Data["vaultId"]) != S(backup["vaultId"])) throw new CoreError("unlock existing vault before joining");
        // This device keeps unlocking with its own passphrase when one is known.
        var verifier = session?["verifier"] ?? vault.Data?["verifier"] ?? backup["verifier"] ?? throw new CoreError("invalid vault file");
        Recover(backup, verifier.DeepClone(), merge: true);
        return [];
    }

    JsonObject RequestAccountDeletion(bool confirm)
    {
        if (!confirm) throw new CoreError("confirm required");
        var requestId = "del_" + Secrets.Token(8);
        OnAccount((s, account) =>
        {
            DropSession(s);
            var id = S(account["id"]);
            Server.Accounts(s).Remove(id);
            foreach (var pairing in Server.List(s, "pairings").OfType<JsonObject>().Where(p => S(p["accountId"]) == id).ToList()) Server.List(s, "pairings").Remove(pairing);
            Store.Delete(Server.BlobDir(id));
            Server.List(s, "deletionRequests").Add(new JsonObject { ["requestId"] = requestId, ["accountId"] = id, ["email"] = S(account["email"]), ["requestedAt"] = Now() });
            return 0;
        });
        vault.Disconnect(SignedOut);
        return new JsonObject { ["requestId"] = requestId };
    }
}

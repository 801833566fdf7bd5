// Stand-in for the real dalvinia core and its sync/sign-in server: the "server" is a plain folder
// (DALVINIA_SERVER_DIR, else DIR/../server) holding server.json, synced files under blobs/ and the
// mailed codes in outbox.txt. Several processes share it, so every access holds server.lock.
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;

/// <summary>
/// Each server operation runs through Update, which takes server.lock (retrying every 20 ms, 500
/// times, before the IOException escapes). It then loads server.json, or starts an empty state with
/// accounts and the four lists, runs the change and rewrites the file atomically. If change throws,
/// nothing is written and the lock is still released. Take removes the first unexpired match, so
/// each code or token works once.
/// </summary>
static class Server
{
    public static string Dir = "";
    static readonly JsonSerializerOptions Indented = new() { WriteIndented = true, Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

    /// <summary>Runs change on the server state under the lock; the state is written back only if change returns.</summary>
    public static T Update<T>(Func<JsonObject, T> change)
    {
        Directory.CreateDirectory(Dir);
        using var held = Lock();
        var path = Path.Combine(Dir, "server.json");
        var state = File.Exists(path) ? JsonNode.Parse(File.ReadAllText(path))!.AsObject() : new JsonObject();
        state["accounts"] ??= new JsonObject();
        foreach (var list in new[] { "codes", "tokens", "pairings", "deletionRequests" }) state[list] ??= new JsonArray();
        var result = change(state);
        Store.WriteAtomic(path, state.ToJsonString(Indented));
        return result;
    }

    static FileStream Lock()
    {
        // FileShare.None is an exclusive lock across processes (flock on Unix).
        for (var attempt = 0; ; attempt++)
            try { return new FileStream(Path.Combine(Dir, "server.lock"), FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.None); }
            catch (IOException) when (attempt < 500) { Thread.Sleep(20); }
    }

    public static JsonObject Accounts(JsonObject s) => s["accounts"]!.AsObject();
    public static JsonArray List(JsonObject s, string name) => s[name]!.AsArray();
    public static JsonObject? Account(JsonObject s, string id) => id.Length > 0 ? Accounts(s)[id] as JsonObject : null;
    public static JsonObject? AccountByEmail(JsonObject s, string email) =>
        Accounts(s).Select(x => x.Value as JsonObject).FirstOrDefault(a => Json.S(a?["email"]) == email);

    public static JsonObject NewAccount(JsonObject s, string email)
    {
        var account = new JsonObject
        {
            ["id"] = "acct_" + Secrets.Token(8), ["email"] = email, ["password"] = null, ["vaultId"] = "", ["recoveryHash"] = "",
            ["created"] = Json.Now(), ["devices"] = new JsonArray(), ["grants"] = new JsonArray(),
            ["clips"] = new JsonArray(), ["groups"] = new JsonArray(), ["deletions"] = new JsonArray(),
        };
        Accounts(s)[Json.S(account["id"])] = account;
        return account;
    }

    public static string BlobDir(string accountId) => Path.Combine(Dir, "blobs", accountId);

    public static void Mail(string email, string code) => File.AppendAllText(Path.Combine(Dir, "outbox.txt"), $"{email} {code}\n");

    /// <summary>Consumes a live e-mail code for (endpoint, email).</summary>
    public static bool TakeCode(JsonObject s, string endpoint, string email, string code) =>
        Take(List(s, "codes"), x => Json.S(x["endpoint"]) == endpoint && Json.S(x["email"]) == email && Json.S(x["code"]) == code);

    public static bool TakeToken(JsonObject s, string email, string token) =>
        Take(List(s, "tokens"), x => Json.S(x["email"]) == email && Json.S(x["token"]) == token);

    static bool Take(JsonArray list, Func<JsonObject, bool> match)
    {
        var hit = list.OfType<JsonObject>().FirstOrDefault(x => match(x) && Json.L(x["expiresAt"]) > Json.Now());
        if (hit != null) list.Remove(hit);
        return hit != null;
    }
}

static class Secrets
{
    const string Alphabet = "ABCDEFGHJKLMNPQRSTUVWXYZ23456789";

    /// <summary>A PBKDF2-SHA256 verifier (salt and hash) of a passphrase or password.</summary>
    public static JsonObject Verifier(string secret)
    {
        var salt = RandomNumberGenerator.GetBytes(16);
        return new JsonObject { ["salt"] = Convert.ToBase64String(salt), ["hash"] = Convert.ToBase64String(Derive(secret, salt)) };
    }

    public static bool Check(JsonNode? verifier, string secret)
    {
        if (verifier?["salt"] is not JsonNode salt || verifier["hash"] is not JsonNode hash) return false;
        return CryptographicOperations.FixedTimeEquals(Derive(secret, Convert.FromBase64String(salt.ToString())), Convert.FromBase64String(hash.ToString()));
    }

    static byte[] Derive(string secret, byte[] salt) => Rfc2898DeriveBytes.Pbkdf2(secret, salt, 100_000, HashAlgorithmName.SHA256, 32);

    public static string Sha(string text) => Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(text)));
    public static string Token(int bytes = 16) => Convert.ToHexString(RandomNumberGenerator.GetBytes(bytes)).ToLowerInvariant();
    public static string PairingCode() => new(Enumerable.Range(0, 12).Select(_ => Alphabet[RandomNumberGenerator.GetInt32(Alphabet.Length)]).ToArray());
    public static string Fingerprint() => Convert.ToHexString(RandomNumberGenerator.GetBytes(8));
    public static string EmailCode() => RandomNumberGenerator.GetInt32(1_000_000).ToString("D6");

    /// <summary>Strips blanks and hyphens and upper-cases, as AuthorizationCode.Normalize does.</summary>
    public static string Normalize(string code) => new string(code.Where(c => !char.IsWhiteSpace(c) && c != '-').ToArray()).ToUpperInvariant();

    static byte[] Key(string passphrase)
    {
        try { var key = Convert.FromBase64String(passphrase); if (key.Length == 32) return key; } catch (FormatException) { }
        throw new CoreError("invalid key or nonce");
    }

    /// <summary>AES-GCM under a 32-byte base64 key: base64(nonce | tag | ciphertext).</summary>
    public static string Seal(string text, string passphrase)
    {
        var key = Key(passphrase);
        var plain = Encoding.UTF8.GetBytes(text);
        var nonce = RandomNumberGenerator.GetBytes(12);
        var tag = new byte[16];
        var cipher = new byte[plain.Length];
        using (var aes = new AesGcm(key, 16)) aes.Encrypt(nonce, plain, cipher, tag);
        return Convert.ToBase64String([.. nonce, .. tag, .. cipher]);
    }

    public static string Open(string sealedText, string passphrase)
    {
        var key = Key(passphrase);
        try
        {
            var bytes = Convert.FromBase64String(sealedText);
            if (bytes.Length < 28) throw new CryptographicException();
            var plain = new byte[bytes.Length - 28];
            using (var aes = new AesGcm(key, 16)) aes.Decrypt(bytes.AsSpan(0, 12), bytes.AsSpan(28), bytes.AsSpan(12, 16), plain);
            return Encoding.UTF8.GetString(plain);
        }
        catch (Exception e) when (e is FormatException or CryptographicException) { throw new CoreError("invalid key or nonce"); }
    }
}

/*
 * Runs end-to-end tests of the app against core processes. SignedInVault signs in once through a
 * raw core process on the app's vault folder, then opens a GoClient, records status before and
 * after unlock, and is shared by every CoreLinkTests test. RawCore speaks one JSON line per
 * request over a child process's standard input and output, and also acts as the second device in
 * the pairing test. Because the tests share one vault, they find clips by id instead of counting
 * them.
 */
using System.Diagnostics;
using System.Text.Json.Nodes;
using DalviNia;
using Xunit;

namespace DalviNia.Tests;

/// <summary>
/// A vault made ready by a sign-in, reopened through the app's GoClient and unlocked, as the app
/// does on a later start.
/// </summary>
public sealed class SignedInVault : IAsyncLifetime
{
    public const string Passphrase = "c2jgevPfERfhBFHdxSv0XFAxf2ImlJKeu8LwGhWirTX=";
    public const string Email = "ada@example.com", Password = "correct horse";
    public GoClient Client { get; private set; } = null!;
    public JsonObject Locked { get; private set; } = null!;
    public JsonObject Unlocked { get; private set; } = null!;

    /// <summary>
    /// xunit builds an IClassFixture once for the test class, so this sign-in happens a single
    /// time; Locked is read before unlock and Unlocked after, letting one test check both states of
    /// the same process.
    /// </summary>
    public async Task InitializeAsync()
    {
        // Sign-in is a session action, which needs Windows' credential vault inside GoClient, so it
        // is written to a core process directly.
        using (var core = new RawCore(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "DalviNia", "vault")))
            Assert.NotNull(core.Data("passwordConnect", new() { ["endpoint"] = "https://api.pasteboard.example", ["email"] = Email, ["password"] = Password, ["code"] = "", ["passphrase"] = Passphrase })?["recovery"]);
        // The raw core is disposed before the GoClient is created; its sign-in reply must carry
        // recovery, unlike the second device at 514, which gets pairing.
        Client = new GoClient();
        Locked = (JsonObject)(await Client.Call("status"))!;
        await Client.Call("unlock", new() { ["passphrase"] = Passphrase });
        Unlocked = (JsonObject)(await Client.Call("status"))!;
    }

    public async Task DisposeAsync() => await Client.DisposeAsync();
}

/// <summary>
/// A second device: its own vault folder beside the app's, sharing the server folder.
/// </summary>
sealed class RawCore(string vault) : IDisposable
{
    /// <summary>
    /// Starts dalvinia-core.exe from the test output folder with its own vault folder, redirecting
    /// standard input and output for the line protocol; the child inherits this process's
    /// environment.
    /// </summary>
    readonly Process process = Process.Start(new ProcessStartInfo(Path.Combine(AppContext.BaseDirectory, "dalvinia-core.exe"), ["--vault-dir", vault]) { RedirectStandardInput = true, RedirectStandardOutput = true })!;

    /// <summary>
    /// Writes the request as one JSON line and blocks for exactly one reply line, so requests must
    /// not overlap; id is set to the action name, and the caller's args object is changed in place.
    /// </summary>
    public JsonObject Send(string action, JsonObject? args = null)
    {
        args ??= [];
        args["id"] = action;
        args["action"] = action;
        process.StandardInput.WriteLine(args.ToJsonString());
        return JsonNode.Parse(process.StandardOutput.ReadLine()!)!.AsObject();
    }

    /// <summary>
    /// Fails the test with the whole reply as its message when ok is false, for example a rejected
    /// sign-in, and otherwise returns the data node, which may be null.
    /// </summary>
    public JsonNode? Data(string action, JsonObject? args = null)
    {
        var reply = Send(action, args);
        Assert.True(reply["ok"]!.GetValue<bool>(), reply.ToJsonString());
        return reply["data"];
    }

    /// <summary>
    /// Closing standard input ends the core's input; the wait is capped at 5000 ms, and the process
    /// object is disposed whether or not it has exited.
    /// </summary>
    public void Dispose() { process.StandardInput.Close(); process.WaitForExit(5000); process.Dispose(); }
}

public sealed class CoreLinkTests(SignedInVault vault) : IClassFixture<SignedInVault>
{
    /// <summary>
    /// Every test here shares this client and signed-in vault, so clips from other tests are
    /// present and lookups go by id.
    /// </summary>
    readonly GoClient client = vault.Client;

    /// <summary>
    /// Each call makes a new uniquely named folder under the system temp folder; nothing here
    /// deletes it.
    /// </summary>
    static string Temporary() => Directory.CreateTempSubdirectory("dalvinia-test-").FullName;

    async Task<List<JsonObject>> List() => (await client.Call("list"))!.AsArray().OfType<JsonObject>().ToList();

    [Fact]
    public void SignInLeavesAVaultThatANewProcessOpensLockedAndThePassphraseUnlocks()
    {
        Assert.True(vault.Locked["exists"]!.GetValue<bool>());
        Assert.False(vault.Locked["unlocked"]!.GetValue<bool>());
        Assert.True(vault.Unlocked["unlocked"]!.GetValue<bool>());
        Assert.True(vault.Unlocked["config"]!["connected"]!.GetValue<bool>());
        Assert.Equal(SignedInVault.Email, vault.Unlocked["config"]!["email"]!.ToString());
    }

    [Fact]
    public async Task ImportsFilesAndFoldersIntoAGroupAndRetriesOnlyTheFailedItem()
    {
        var source = Temporary();
        var file = Path.Combine(source, "notes.txt");
        File.WriteAllText(file, "Quarterly notes\nsecond line");
        var folder = Directory.CreateDirectory(Path.Combine(source, "drafts")).FullName;
        File.WriteAllText(Path.Combine(folder, "a.md"), "# draft");
        var late = Path.Combine(source, "late.txt");
        // late.txt does not exist yet, so the first Save completes the file and the folder but
        // fails the third item with the import-rule message.
        var batch = new ImportBatch([new("notes.txt", file), new("drafts", folder, true), new("late.txt", late)], "Imports");

        await batch.Save(client.Call);
        Assert.Equal([true, true, false], batch.Items.Select(x => x.Complete));
        Assert.Equal("only regular files at most 1 GiB may be imported", batch.Items[2].Error);

        // Saving again after late.txt is written must retry only the failed item: the first item
        // keeps its ClipId, so completed items are not imported twice.
        var kept = batch.Items[0].ClipId;
        File.WriteAllText(late, "arrived");
        await batch.Save(client.Call);
        Assert.All(batch.Items, x => Assert.True(x.Complete));
        Assert.Equal(kept, batch.Items[0].ClipId);

        var clips = await List();
        // The file kind filter also matches the folder clip here, since the set of all three item
        // ids must equal the clips it finds in the Imports group.
        var imported = clips.Where(c => ClipPresentation.Matches(c, "", "Imports", "file")).Select(c => c["id"]!.ToString()).ToHashSet();
        Assert.Equal(batch.Items.Select(x => x.ClipId).ToHashSet(), imported);
        // An upper-case query must find the folder named drafts, so matching ignores case, and
        // Single requires exactly one such clip.
        Assert.Equal(batch.Items[1].ClipId, Assert.Single(clips, c => ClipPresentation.Matches(c, "DRAFTS", "Imports", "folder"))["id"]!.ToString());
    }

    [Fact]
    public async Task AddedTextIsListedFirstMovesToAGroupAndIsFoundBySearch()
    {
        // Text containing a URL must be classified as kind link, and the list is expected to start
        // with the clip just added.
        var id = (await client.Call("addText", new() { ["text"] = "Meet at https://example.com/room 7." }))!["id"]!.ToString();
        await client.Call("group", new() { ["clipId"] = id, ["name"] = "Links" });
        var clips = await List();
        Assert.Equal(id, clips[0]["id"]!.ToString());
        Assert.Equal("link", ClipPresentation.Kind(clips[0]));
        Assert.Contains("Links", (await client.Call("status"))!["groups"]!.AsArray().Select(x => x!.ToString()));
        Assert.True(ClipPresentation.Matches(clips[0], "room", "Links", "link"));
        Assert.False(ClipPresentation.Matches(clips[0], "room", "Imports", ""));
    }

    [Fact]
    public async Task FavouritePreviewExportAndDeleteWorkOnTheStoredCopy()
    {
        var source = Path.Combine(Temporary(), "report.txt");
        File.WriteAllText(source, "Line one\nLine two");
        var id = (await client.Call("importFile", new() { ["path"] = source }))!["id"]!.ToString();
        // Deleting the source right after import means preview and export below can only succeed
        // from the copy the core stored.
        File.Delete(source);

        await client.Call("favourite", new() { ["clipId"] = id });
        var clip = (await List()).Single(c => c["id"]!.ToString() == id);
        // The star as group filter selects favourites, and this clip was never put in a group.
        Assert.True(ClipPresentation.Matches(clip, "", "★", ""));

        var preview = (JsonObject)(await client.Call("preview", new() { ["clipId"] = id }))!;
        Assert.Equal("Line one\nLine two", PreviewText.Content(preview));
        Assert.False(PreviewText.HasOriginalText(preview));

        var target = Path.Combine(Temporary(), "copy.txt");
        File.WriteAllText(target, "old");
        // The target already holds old, so this checks that export replaces an existing file.
        await client.Call("export", new() { ["clipId"] = id, ["path"] = target });
        Assert.Equal("Line one\nLine two", File.ReadAllText(target));

        await client.Call("delete", new() { ["clipId"] = id });
        Assert.DoesNotContain(await List(), c => c["id"]!.ToString() == id);
        // A call on a deleted clip fails with BridgeException carrying the core's message and no
        // payload.
        var failure = await Assert.ThrowsAsync<BridgeException>(() => client.Call("favourite", new() { ["clipId"] = id }));
        Assert.Equal("clip not found", failure.Message);
        Assert.Null(failure.Payload);
    }

    [Fact]
    public async Task ASecondDeviceIsPairedByCodeFromThisOneAndSyncsItsHistory()
    {
        var text = "pairing check " + Guid.NewGuid();
        await client.Call("addText", new() { ["text"] = text });
        // Syncing first puts the new text on the server, so the second device can receive it once
        // paired.
        await client.Call("sync");
        using var second = new RawCore(Path.Combine(Temporary(), "vault"));
        // Signing in from a second vault folder with the same account gives pairing instead of
        // recovery. Swapping c for d keeps the passphrase valid base64 of the same length, yet
        // different from this device's.
        var pairing = (JsonObject)second.Data("passwordConnect", new() { ["endpoint"] = "https://api.pasteboard.example", ["email"] = SignedInVault.Email, ["password"] = SignedInVault.Password, ["code"] = "", ["passphrase"] = SignedInVault.Passphrase.Replace('c', 'd') })!["pairing"]!;
        Assert.Equal(pairing["qrCode"]!.ToString(), AuthorizationCode.Payload(pairing["qrCode"]!.ToString()));
        // Lower-casing the code before Normalize checks that a code typed in lower case still
        // matches the request.
        var code = AuthorizationCode.Normalize(pairing["code"]!.ToString().ToLowerInvariant());

        var request = (await client.Call("pairingRequest", new() { ["code"] = code }))!;
        Assert.Equal(pairing["fingerprint"]!.ToString(), request["fingerprint"]!.ToString());
        // A wrong passphrase must make approval fail, and the same code must still work for the
        // correct approval that follows.
        await Assert.ThrowsAsync<BridgeException>(() => client.Call("approvePairing", new() { ["code"] = code, ["passphrase"] = "wrong" }));
        await client.Call("approvePairing", new() { ["code"] = code, ["passphrase"] = SignedInVault.Passphrase });

        // Approval on this device is what moves the second device to restored with the synced text
        // in its list; this device's device list must then hold at least one device that is not
        // current.
        Assert.Equal("restored", second.Data("pairingStatus")!["state"]!.ToString());
        Assert.Contains(second.Data("list")!.AsArray(), c => c!["text"]?.ToString() == text);
        Assert.Contains((await client.Call("devices"))!["devices"]!.AsArray(), d => d!["current"]!.GetValue<bool>() == false);
    }

    [Fact]
    public async Task ABrowserGrantHeldByTheServerIsListedAndCancelledByItsId()
    {
        // Written into the server folder as the server holds a grant it gave a browser.
        var path = Path.Combine(Environment.GetEnvironmentVariable("DALVINIA_SERVER_DIR")!, "server.json");
        // Edits server.json in place through DALVINIA_SERVER_DIR, which must be set for this test;
        // the grant needs only an id to be listed.
        var server = JsonNode.Parse(File.ReadAllText(path))!;
        var account = server["accounts"]!.AsObject().Select(x => x.Value!).Single(a => a["email"]!.ToString() == SignedInVault.Email);
        account["grants"]!.AsArray().Add(new JsonObject { ["id"] = "grant_browser" });
        File.WriteAllText(path, server.ToJsonString());

        // Cancelling by id must leave no requests at all, so no other grant may exist for this
        // account when the test runs.
        Assert.Contains((await client.Call("pairingGrants"))!["requests"]!.AsArray(), g => g!["id"]!.ToString() == "grant_browser");
        await client.Call("cancelPairingBrowserGrant", new JsonObject { ["grantId"] = "grant_browser" });
        Assert.Empty((await client.Call("pairingGrants"))!["requests"]!.AsArray());
    }
}

/*
 * Tests PendingSessionStore and SessionRestoration. The store keeps one session snapshot file
 * under a byte limit. SessionRestoration replays that snapshot once through a caller's restore
 * callback and moves a failing snapshot aside. Each test gets its own temporary directory, which
 * Dispose removes.
 */
using System.Text;
using DalviNia;
using Xunit;

namespace DalviNia.Tests;

public sealed class SessionStoreTests : IDisposable
{
    /// <summary>
    /// This is 131072 bytes; the limit counts UTF-8 bytes, not chars.
    /// </summary>
    const int Limit = 128 * 1024;
    readonly string directory = Directory.CreateTempSubdirectory("dalvinia-session-").FullName;
    string Snapshot => Path.Combine(directory, ".pending-session.enc");
    /// <summary>
    /// File names are sorted, so leftovers such as temporary or quarantined files show up in
    /// equality checks.
    /// </summary>
    string[] Files => Directory.GetFiles(directory).Select(Path.GetFileName).Order().ToArray();

    public void Dispose() => Directory.Delete(directory, true);

    [Fact]
    public void MissingFileReadsEmptyAndWritingEmptyRemovesTheFile()
    {
        var store = new PendingSessionStore(directory);
        Assert.Equal("", store.Read());
        store.Write(""); // nothing to remove: no error
        store.Write("状态");
        Assert.Equal("状态", store.Read());
        // Writing the empty string deletes the snapshot file rather than leaving an empty one.
        store.Write("");
        Assert.Empty(Files);
        Assert.Equal("", store.Read());
    }

    [Theory]
    [InlineData("a", Limit, true)]
    [InlineData("€", Limit / 3 + 1, false)] // fewer chars than the limit, but 131073 bytes
    public void WriteAndReadEnforceTheByteLimit(string unit, int count, bool fits)
    {
        // For €, the value is 43691 chars of 3 bytes each, which is 131073 bytes and one byte over
        // the limit.
        var value = string.Concat(Enumerable.Repeat(unit, count));
        var store = new PendingSessionStore(directory);
        store.Write("old");
        if (fits) store.Write(value);
        else Assert.Throws<IOException>(() => store.Write(value));
        // A rejected write keeps the previous snapshot and leaves no temporary file behind.
        Assert.Equal(new[] { ".pending-session.enc" }, Files);
        Assert.Equal(fits ? value : "old", store.Read());

        // Writing bytes straight to disk bypasses Write, so this checks that Read enforces the
        // limit on its own.
        File.WriteAllBytes(Snapshot, Encoding.UTF8.GetBytes(value));
        if (fits) Assert.Equal(value, store.Read());
        else Assert.Throws<IOException>(() => store.Read());
    }

    [Theory]
    [InlineData(0, false, false)]         // no snapshot: nothing to restore
    [InlineData(5, false, false)]         // restored
    [InlineData(5, true, true)]           // restore throws
    public async Task EnsureRestoresOnceAndQuarantinesAFailedSnapshot(int size, bool restoreThrows, bool fails)
    {
        var state = new string('s', size);
        if (size > 0) File.WriteAllText(Snapshot, state);
        var restoration = new SessionRestoration(new PendingSessionStore(directory));
        var restored = new List<string>();
        Task Restore(string value)
        {
            restored.Add(value);
            return restoreThrows ? Task.FromException(new InvalidOperationException()) : Task.CompletedTask;
        }

        // The callback runs only for a non-empty snapshot within the limit.
        var expectedCalls = size is > 0 and <= Limit ? new[] { state } : Array.Empty<string>();
        await restoration.Ensure(Restore);
        Assert.True(restoration.Attempted);
        Assert.Equal(fails, restoration.Failed);
        Assert.Equal(expectedCalls, restored);
        // After a successful restore the snapshot stays in place; after a failure it is renamed
        // with a .failed- suffix and keeps its content.
        Assert.Equal(size > 0 && !fails, File.Exists(Snapshot));
        var quarantined = Files.Where(x => x.StartsWith(".pending-session.enc.failed-")).ToArray();
        Assert.Equal(fails ? 1 : 0, quarantined.Length);
        if (fails) Assert.Equal(state, File.ReadAllText(Path.Combine(directory, quarantined[0])));

        // Later calls never retry, even after a failure.
        await restoration.Ensure(Restore);
        Assert.Equal(expectedCalls, restored);
        restoration.Reauthenticated();
        Assert.False(restoration.Failed);
    }
}

/*
 * Tries once to restore the saved session and moves the snapshot aside when that fails.
 */
namespace DalviNia;

public sealed class SessionRestoration(PendingSessionStore store)
{
    public bool Attempted { get; private set; }
    public bool Failed { get; private set; }
    public async Task Ensure(Func<string, Task> restore)
    {
        // Later calls return at once, even after a failure, until a new instance is made.
        if (Attempted) return;
        Attempted = true;
        try { var state = store.Read(); if (state.Length > 0) await restore(state); }
        catch { Failed = true; try { store.Quarantine(); } catch (IOException) { } catch (UnauthorizedAccessException) { } }
    }
    public void Reauthenticated() => Failed = false;
}

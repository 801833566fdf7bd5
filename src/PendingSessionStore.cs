/*
 * Keeps one session snapshot as a single file in the given directory. Read returns an empty string
 * when there is no file. Writing an empty value deletes the file. Both Read and Write reject
 * snapshots larger than 128 KiB.
 */
namespace DalviNia;
public sealed class PendingSessionStore(string directory)
{
    readonly string file = Path.Combine(directory, ".pending-session.enc");
    /// <summary>
    /// The limit is checked on the file length in bytes (131072), which matches Write's check on
    /// UTF-8 bytes.
    /// </summary>
    public string Read() => File.Exists(file)
        ? new FileInfo(file).Length > 128 * 1024
            ? throw new IOException("Invalid session snapshot size")
            : File.ReadAllText(file, System.Text.Encoding.UTF8)
        : "";
    public void Quarantine()
    {
        if (File.Exists(file))
            File.Move(file, file + ".failed-" + Guid.NewGuid());
    }
    public void Write(string value)
    {
        if (value.Length == 0) { File.Delete(file); return; }
        var bytes = System.Text.Encoding.UTF8.GetBytes(value);
        if (bytes.Length > 128 * 1024) throw new IOException("Invalid session snapshot size");
        // The data goes into a unique temporary file and is flushed to disk before it replaces the
        // target, so a reader sees either the old file or the whole new one.
        var temporaryFile = file + "." + Guid.NewGuid() + ".tmp";
        try
        {
            using (var stream = new FileStream(temporaryFile, FileMode.CreateNew, FileAccess.Write, FileShare.None))
            {
                stream.Write(bytes);
                stream.Flush(true);
            }
            File.Move(temporaryFile, file, overwrite: true);
        }
        finally { if (File.Exists(temporaryFile)) File.Delete(temporaryFile); }
    }
}

namespace DalviNia;

/// <summary>
/// Appends timestamped lines to LocalApplicationData/DalviNia/diagnostics.log.
/// </summary>
static class UiDiagnostics
{
    static readonly string folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "DalviNia");
    static readonly object gate = new();

    public static void Stage(string stage) => Write(stage);

    public static void Record(string operation, Exception exception) => Write($"{operation} {exception}");

    static void Write(string text)
    {
        // Records come from several threads; a failure to write is ignored so it never ends the app.
        try
        {
            lock (gate)
            {
                Directory.CreateDirectory(folder);
                File.AppendAllText(Path.Combine(folder, "diagnostics.log"), $"{DateTime.UtcNow:O} {text}{Environment.NewLine}");
            }
        }
        catch { }
    }
}

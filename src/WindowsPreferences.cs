using System.Text.Json;

namespace DalviNia;

/// <summary>
/// This device's UI preferences, kept in LocalApplicationData/DalviNia/preferences.json.
/// </summary>
public sealed class WindowsPreferences
{
    static readonly string folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "DalviNia");
    static readonly string file = Path.Combine(folder, "preferences.json");

    /// <summary>"" follows the system; otherwise "zh-Hans" or "en".</summary>
    public string Language { get; set; } = "";
    public bool Pinned { get; set; }
    public bool ErrorSpeech { get; set; } = true;
    /// <summary>Account ids that already got the capture defaults.</summary>
    public HashSet<string> AppliedDefaults { get; set; } = new();
    public double PanelHeight { get; set; } = 430;

    /// <summary>A missing or unreadable file gives the defaults.</summary>
    public static WindowsPreferences Load()
    {
        try { return JsonSerializer.Deserialize<WindowsPreferences>(File.ReadAllText(file)) ?? new(); }
        catch { return new(); }
    }

    public void Save()
    {
        Directory.CreateDirectory(folder);
        File.WriteAllText(file, JsonSerializer.Serialize(this));
    }
}

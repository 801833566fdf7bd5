/*
 * Checks that WindowsPreferences saves to and loads back from its JSON file, and falls back to
 * defaults when that file cannot be read. Also checks how WindowsLanguage.Resolve maps a selection
 * and a system culture to a supported language.
 */
using DalviNia;
using Xunit;

namespace DalviNia.Tests;

public class PreferencesTests
{
    /// <summary>
    /// This is the path WindowsPreferences writes to; XDG_DATA_HOME points at the temporary
    /// directory created before any app type loads.
    /// </summary>
    static readonly string File = Path.Combine(Environment.GetEnvironmentVariable("XDG_DATA_HOME")!, "DalviNia", "preferences.json");

    // One test, since both steps share the one preferences file.
    [Fact]
    public void SavedPreferencesLoadBackAndAnUnreadableFileGivesDefaults()
    {
        new WindowsPreferences { Language = "en", Pinned = true, ErrorSpeech = false, AppliedDefaults = ["account-1"], PanelHeight = 612.5 }.Save();
        Assert.True(System.IO.File.Exists(File));
        var loaded = WindowsPreferences.Load();
        Assert.Equal(("en", true, false, 612.5), (loaded.Language, loaded.Pinned, loaded.ErrorSpeech, loaded.PanelHeight));
        Assert.Equal(["account-1"], loaded.AppliedDefaults);

        // Malformed JSON and a literal null must both give the defaults: empty language, not
        // pinned, speech on and height 430.
        foreach (var content in new[] { "{not json", "null" })
        {
            System.IO.File.WriteAllText(File, content);
            var defaults = WindowsPreferences.Load();
            Assert.Equal(("", false, true, 430.0), (defaults.Language, defaults.Pinned, defaults.ErrorSpeech, defaults.PanelHeight));
            Assert.Empty(defaults.AppliedDefaults);
        }
        System.IO.File.Delete(File);
    }

    [Theory]
    [InlineData("zh-Hans", "en-US", "zh-Hans")]
    [InlineData("", "ZH-CN", "zh-Hans")]
    [InlineData("", "en-US", "en")]
    [InlineData("fr", "zh-CN", "zh-Hans")] // an unknown choice follows the system
    public void ResolveLanguage(string selection, string system, string expected) =>
        Assert.Equal(expected, WindowsLanguage.Resolve(selection, system));
}

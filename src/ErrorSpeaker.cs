/*
 * Reads error text aloud through Windows speech synthesis and a media player, both created on
 * first use, and skips the same text if it was requested within the last 60 seconds.
 */
using Windows.Media.Playback;
using Windows.Media.SpeechSynthesis;
using System.Globalization;

namespace DalviNia;

sealed class ErrorSpeaker : IDisposable
{
    string last = "";
    DateTime spoken = DateTime.MinValue;
    MediaPlayer player;
    SpeechSynthesizer speech;
    SpeechSynthesisStream current;

    public async Task Say(string text)
    {
        if (last == text && DateTime.UtcNow - spoken < TimeSpan.FromSeconds(60)) return;
        // Recorded before synthesis, so even a failed attempt blocks repeats of that text for a
        // minute.
        last = text; spoken = DateTime.UtcNow;
        try
        {
            player ??= new();
            speech ??= new();
            var language = CultureInfo.CurrentUICulture.TwoLetterISOLanguageName;
            var voice = SpeechSynthesizer.AllVoices.FirstOrDefault(v => v.Language.StartsWith(language, StringComparison.OrdinalIgnoreCase));
            if (voice != null) speech.Voice = voice;
            var stream = await speech.SynthesizeTextToStreamAsync(text);
            player.Pause();
            // The player is paused before the old stream is disposed; the new stream is kept so
            // Dispose can release it.
            current?.Dispose(); current = stream;
            player.Source = Windows.Media.Core.MediaSource.CreateFromStream(stream, stream.ContentType);
            player.Play();
        }
        catch { }
    }

    public void Dispose()
    {
        player?.Dispose(); current?.Dispose(); speech?.Dispose();
    }
}

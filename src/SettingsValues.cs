/*
 * Reads typed settings from a JSON object and falls back to a default when a value is missing or
 * not valid.
 */
using System.Globalization;
using System.Text.Json.Nodes;

namespace DalviNia;

public static class SettingsValues
{
    public static bool Boolean(JsonObject value, string key, bool fallback = false) =>
        bool.TryParse(value[key]?.ToString(), out var parsed) ? parsed : fallback;
    public static int RetentionDays(JsonObject value)
    {
        // Only 0, 7, 30 or 90 are accepted, parsed with the invariant culture, so "7.0" gives 7.
        // Values such as "14" or "abc" give 0.
        var parsed = double.TryParse(value["retentionDays"]?.ToString(), NumberStyles.Float, CultureInfo.InvariantCulture, out var number) &&
            number is 0 or 7 or 30 or 90;
        return parsed ? (int)number : 0;
    }
}

/*
 * Brings an observable list in line with a new ordered list using removals, moves, inserts and
 * replacements, so bound views see small changes instead of a full reset.
 */
using System.Collections.ObjectModel;
using System.Text.Json.Nodes;

namespace DalviNia;

public static class HistoryUpdates
{
    public static void Apply(ObservableCollection<JsonObject> current, IReadOnlyList<JsonObject> incoming)
    {
        // Items are matched by id text; a missing id counts as an empty string.
        var ids = incoming.Select(x => x["id"]?.ToString() ?? "").ToHashSet(StringComparer.Ordinal);
        for (var i = current.Count - 1; i >= 0; i--)
        {
            if (!ids.Contains(current[i]["id"]?.ToString() ?? "")) current.RemoveAt(i);
        }
        // Example: current [a,b,c], incoming [c,a]: b is removed giving [a,c]; at 0, c is found at
        // 1 and moved, giving [c,a]; a then matches.
        for (var target = 0; target < incoming.Count; target++)
        {
            var item = incoming[target];
            var id = item["id"]?.ToString() ?? "";
            if (target >= current.Count)
            {
                current.Add(item);
                continue;
            }
            if ((current[target]["id"]?.ToString() ?? "") != id)
            {
                var found = -1;
                for (var i = target + 1; i < current.Count; i++)
                {
                    if ((current[i]["id"]?.ToString() ?? "") == id) { found = i; break; }
                }
                if (found < 0)
                {
                    current.Insert(target, item);
                    continue;
                }
                current.Move(found, target);
            }
            // Replaced only when contents differ, avoiding needless change notifications.
            if (!JsonNode.DeepEquals(current[target], item)) current[target] = item;
        }
        // Copies left past the end share an id with an earlier item, such as several id-less ones.
        while (current.Count > incoming.Count) current.RemoveAt(current.Count - 1);
    }
}

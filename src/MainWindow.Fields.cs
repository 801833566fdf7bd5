/*
 * Holds the state that MainWindow's partial files share: preferences loaded at construction, the
 * latest status from the core, UI elements built once, the history list and its filters, thumbnail
 * cache bookkeeping, and flags for operations, dialogs, login, pairing and recovery. The
 * operations semaphore allows one operation at a time, and thumbnail loading is limited
 * separately.
 */
using System.Collections.ObjectModel;
using System.Text.Json.Nodes;
using Microsoft.UI.Dispatching;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Media.Animation;
using Microsoft.UI.Xaml.Media.Imaging;

namespace DalviNia;

public sealed partial class MainWindow
{
    internal WindowsPreferences Preferences { get; } = WindowsPreferences.Load();
    // LoginWindow and Refresh read the status before the core's first reply.
    JsonObject status = [];
    readonly GoClient core = new();
    readonly Grid shellRoot = new();
    readonly Grid body = new();
    readonly ContentControl viewport = new() { HorizontalContentAlignment = HorizontalAlignment.Stretch, VerticalContentAlignment = VerticalAlignment.Stretch };
    readonly TextBox search = new() { PlaceholderText = L10n.Text("搜索") };
    readonly StackPanel groupStrip = new() { Orientation = Orientation.Horizontal };
    readonly ListView history = new();
    readonly ObservableCollection<JsonObject> historyItems = [];
    readonly TextBlock state = new();
    readonly TextBlock countLabel = Palette.Text("", 11);
    readonly TextBlock error = new();
    readonly TextBlock syncLabel = new();
    readonly FontIcon syncGlyph = new() { Glyph = "\uE72C", FontSize = 16 };
    readonly RotateTransform syncRotation = new();
    readonly Storyboard syncStoryboard = new();
    bool searchVisible;
    string activeGroup = "", activeKind = "", renderedGroups = "", selectedClipId = "", historySignature = "";
    bool historyConfigured;
    List<JsonObject> clips = [], visibleClips = [];
    // At most 128 decoded thumbnails are kept (LoadThumbnail evicts the oldest).
    readonly Dictionary<string, BitmapImage> thumbnails = [];
    /// <summary>
    /// Weak references, so a cached target does not keep a discarded Image alive;
    /// RetryVisibleThumbnails skips targets that were collected.
    /// </summary>
    readonly Dictionary<string, WeakReference<Image>> thumbnailTargets = [];
    readonly HashSet<string> thumbnailMisses = [], loadingThumbnails = [];
    /// <summary>
    /// At most three thumbnail loads run at once.
    /// </summary>
    readonly SemaphoreSlim thumbnailWork = new(3, 3);
    int thumbnailEpoch;
    /// <summary>
    /// Allows a single operation at a time.
    /// </summary>
    readonly SemaphoreSlim operations = new(1, 1);
    bool busy, closed, syncing, syncAnimationRunning;
    DateTime noticeUntil;
    readonly DispatcherQueueTimer refreshTimer;
    readonly ErrorSpeaker speaker = new();
    SettingsWindow? settingsWindow;
    LoginWindow? loginWindow;
    Window? previewWindow;
    int dialogDepth;
    bool triedAutoUnlock, sessionRemembered, deletingAccount, manualLogin;
    JsonObject? pairing;
    /// <summary>
    /// lastCaptured is the last clipboard text that CaptureClipboard added, used to skip repeats.
    /// </summary>
    string pendingRecovery = "", lastCaptured = "";
    /// <summary>
    /// Compared with GetClipboardSequenceNumber so that the app's own clipboard write is not
    /// captured.
    /// </summary>
    uint ownClipboardSequence;
    /// <summary>
    /// Temporary folders created by ExportTemporary, kept so they can be removed later.
    /// </summary>
    readonly HashSet<string> previewDirectories = [];
}

/*
 * Turns message keys into display text for the current UI language. Chinese source strings and
 * English error codes serve as keys, and the culture of the calling thread decides whether a key
 * comes back in Chinese or English. Raw status or error text goes through ServiceStatus and Error,
 * which reduce it to a known key or a generic fallback before Text looks it up. Text tries an
 * exact table match first, then a short list of regex patterns for strings that already have
 * values filled in. Template runs Text and then fills numbered {N} placeholders. All state lives
 * in three static tables that are built once at type initialization and are only read afterwards.
 */
using System.Globalization;
using System.Text.RegularExpressions;

namespace DalviNia;

/// <summary>
/// The class is static and keeps no per-call state. The language is read again from
/// CultureInfo.CurrentUICulture on every lookup, so a change of UI culture takes effect on the next
/// call with no reset step. Static readonly fields initialize in textual order, but no initializer
/// here reads another field. So declaring Translations at the bottom, after the methods that use
/// it, changes nothing about when it is ready.
/// </summary>
internal static class L10n
{
    /// <summary>
    /// These fallback rules are used only on the English path of Text, after an exact Translations
    /// lookup has failed. Each regex recognises a Chinese string that already has its values filled
    /// in, and the paired template puts the captured groups back as {0}, {1} in order. The ^ and $
    /// anchors force the lazy (.+?) groups to cover the whole string. Each \\ in the C# literal
    /// becomes a regex-escaped space. Example: "3 条待上传" captures "3" and renders "3 pending
    /// uploads". Entries are tried top to bottom, and the first match wins.
    /// </summary>
    private static readonly (string Pattern, string English)[] Patterns =
    [
        ("^(.+?)\\ 条待上传$", "{0} pending uploads"),
        ("^不允许修改此设置：(.+?)$", "This setting cannot be changed: {0}"),
        ("^云同步：(.+?)\\ \\((.+?)\\)$", "Cloud sync: {0} ({1})"),
        ("^已拉取远端历史；(.+?)\\ 条上传待重试：(.+?)$", "Cloud history downloaded; {0} uploads will retry: {1}")
    ];
    /// <summary>
    /// Maps English error messages and snake_case codes, as they appear in raw error text, to
    /// Chinese display text. The table plays three roles. Its keys are the vocabulary that
    /// ServiceStatus and Error search raw text for. Its values let Error recognise text that is
    /// already Chinese. It is also the only table Text consults when the UI language is Chinese.
    /// The ordinal comparer makes lookups exact and case-sensitive, so "Vault is locked" misses the
    /// "vault is locked" entry. Indexer-style initialization means a repeated key would silently
    /// replace the earlier entry instead of throwing. Several keys share one value, for example
    /// storage_quota and quota_exceeded.
    /// </summary>
    private static readonly Dictionary<string, string> ChineseErrors = new(StringComparer.Ordinal)
    {
        ["attachment incomplete"] = "附件不完整",
        ["attachment integrity check failed"] = "附件完整性校验失败",
        ["attachment size mismatch"] = "附件大小不匹配",
        ["ciphertext exceeds size limit"] = "加密内容超过大小限制",
        ["clip not found"] = "找不到剪贴板记录",
        ["encrypted operation exceeds sync limit; shorten the content or import it as a file"] = "内容超过同步限制，请缩短内容或作为文件导入",
        ["envelope identity mismatch"] = "加密数据身份不匹配",
        ["envelope signing identity mismatch"] = "加密数据签名身份不匹配",
        ["export and back up local history and pending operations before joining"] = "请先导出并备份尚未同步的历史记录",
        ["file changed"] = "文件已发生变化",
        ["file changed while reading"] = "读取时文件发生变化",
        ["file exceeds 1 GiB"] = "文件超过 1 GiB",
        ["file exceeds size limit"] = "文件超过大小限制",
        ["filename required"] = "请输入文件名",
        ["folder changed while reading"] = "读取时文件夹发生变化",
        ["folder contains symlink or special file"] = "文件夹包含符号链接或特殊文件",
        ["folder exceeds 1 GiB"] = "文件夹超过 1 GiB",
        ["folder exceeds 200 entries"] = "文件夹超过 200 个项目",
        ["folder exceeds 300 chunks"] = "文件夹超过 300 个数据块",
        ["folder manifest exceeds 60000 bytes"] = "文件夹清单超过大小限制",
        ["group already exists"] = "分组已存在",
        ["group must contain 1 to 80 characters"] = "分组名称需为 1 至 80 个字符",
        ["incomplete attachment chunk"] = "附件数据块不完整",
        ["invalid asset id"] = "附件标识无效",
        ["invalid clip id"] = "记录标识无效",
        ["invalid file or size limit exceeded"] = "文件无效或超过大小限制",
        ["invalid folder chunk range"] = "文件夹数据块范围无效",
        ["invalid key or nonce"] = "加密密钥或随机值无效",
        ["invalid local key"] = "设备密钥无效",
        ["invalid remote operation"] = "云端操作无效",
        ["invalid retention period"] = "保留期限无效",
        ["invalid share packet id"] = "分享记录标识无效",
        ["invalid tombstone"] = "删除标记无效",
        ["invalid vault file"] = "资料库文件无效",
        ["invalid vault state"] = "资料库状态无效",
        ["local history or pending operations already exist"] = "已有尚未同步的历史记录",
        ["local vault already exists"] = "设备已有资料库缓存",
        ["memory import exceeds 25 MiB"] = "导入内容超过 25 MiB",
        ["only regular files at most 1 GiB may be imported"] = "仅支持导入不超过 1 GiB 的普通文件",
        ["operation not found"] = "找不到该操作",
        ["operation too large"] = "操作内容过大",
        ["passphrase must contain at least 16 characters"] = "资料库解密口令至少需要 16 个字符",
        ["preview exceeds 25 MiB or is a folder"] = "无法预览文件夹或超过 25 MiB 的内容",
        ["real folder required"] = "请选择实际文件夹",
        ["shared attachment exceeds 20 MiB"] = "分享附件超过 20 MiB",
        ["shared text must be nonempty and at most 32 KiB"] = "分享文本不能为空且不能超过 32 KiB",
        ["symlink path rejected"] = "不支持符号链接路径",
        ["target already exists"] = "目标已存在",
        ["text clip has no text content"] = "此记录没有文本内容",
        ["text must be nonempty and at most 32 KiB"] = "文本不能为空且不能超过 32 KiB",
        ["unable to unlock vault"] = "无法解锁资料库",
        ["unlock existing vault before joining"] = "请先解锁已有资料库",
        ["unsafe relative path"] = "文件路径无效",
        ["unsupported envelope parameters"] = "不支持此加密参数",
        ["vault is locked"] = "资料库已锁定",
        ["vault state exceeds 32 MiB"] = "资料库状态超过 32 MiB",
        ["device_limit_reached"] = "设备名额已满，请解绑旧设备或升级设备数量。",
        ["attachment_limit_reached"] = "附件超过当前套餐的大小限制。",
        ["favourite_limit_reached"] = "免费版最多 50 条收藏，请取消部分收藏或升级 Pro。",
        ["group_limit_reached"] = "免费版最多 3 个分组，请升级 Pro。",
        ["pro_feature_required"] = "此功能需要 Pro。",
        ["storage_quota"] = "云空间已满，请清理附件或升级套餐。",
        ["quota_exceeded"] = "云空间已满，请清理附件或升级套餐。",
        ["quota_or_state_changed"] = "云空间不足或设备状态已变化，请刷新后重试。",
        ["membership_unavailable"] = "暂时无法验证会员状态，请稍后重试。",
        ["subscription_required"] = "当前操作需要有效会员，请检查账户状态。",
        ["session_expired"] = "登录状态已过期，请重新登录。",
        ["unauthorized"] = "登录状态已失效，请重新登录。",
        ["invalid_credentials"] = "邮箱或密码不正确，请检查后重试。",
        ["unlock_required"] = "请先完成设备授权，解锁你的资料库。",
        ["device_revoked"] = "此设备的授权已被取消，请重新授权。",
        ["try_later"] = "操作过于频繁，请稍后重试。",
        ["network_error"] = "无法连接同步服务，请检查网络后重试。",
        ["context deadline exceeded"] = "连接超时，请检查网络后重试。",
        ["Client.Timeout exceeded"] = "连接超时，请检查网络后重试。"
    };

    /// <summary>
    /// Decides whether a raw status line is treated as an error or as an ordinary message key. The
    /// line goes to Error if it contains any ChineseErrors key as a plain ordinal substring. It
    /// also goes to Error if it matches HTTP followed by optional spaces or colons and a 4xx or 5xx
    /// code, ignoring case, such as "HTTP 503", "http:404" or "HTTP403". Anything else, for example
    /// "HTTP 200 OK", goes straight to Text. The substring test has no word boundaries, so text
    /// like "unauthorized_client" reaches Error, finds no bounded key match there, and ends in
    /// Error's later fallbacks.
    /// </summary>
    internal static string ServiceStatus(string raw) => ChineseErrors.Keys.Any(key => raw.Contains(key, StringComparison.Ordinal)) ||
        Regex.IsMatch(raw, "HTTP[ :]*[45][0-9][0-9]", RegexOptions.IgnoreCase) ? Error(raw) : Text(raw);

    /// <summary>
    /// Turns a raw error into one localized sentence by mapping it onto a known key. It runs three
    /// steps in order. First it searches the text for any ChineseErrors key, with word boundaries.
    /// Next it checks whether the whole text is already a known key or translation. Last it chooses
    /// between the network message and the generic "请求失败". Each step returns through Text, so the
    /// result follows the current UI language. The raw text itself reaches the user only when the
    /// second step recognises it.
    /// </summary>
    internal static string Error(string raw)
    {
        // Longer keys are tried first so that a specific message beats a shorter key it contains.
        // For "read failed: file changed while reading", the 26-character key "file changed while
        // reading" is tested before the 12-character "file changed" and returns first. Without
        // this ordering the shorter, less specific key could be reached first and chosen.
        foreach (var key in ChineseErrors.Keys.OrderByDescending(key => key.Length))
        {
            // The lookarounds reject a key that touches a letter, digit or underscore on either
            // side. So "unauthorized" matches "401 unauthorized" or "error: unauthorized." but not
            // "unauthorized_client". Regex.Escape turns metacharacters in keys into literals,
            // which matters for "Client.Timeout exceeded", where the dot would otherwise match any
            // character. The match is case-sensitive. The method returns the localized matched
            // key, not the raw text, so any surrounding detail such as paths or status codes is
            // dropped.
            if (Regex.IsMatch(raw, $@"(?<![A-Za-z0-9_]){Regex.Escape(key)}(?![A-Za-z0-9_])")) return Text(key);
        }
        // This is a second chance for text that is already meant for the user. It covers a
        // Translations key (such as a Chinese sentence), a Chinese value from ChineseErrors, or an
        // English value from Translations. Text then localizes it where a mapping exists and
        // otherwise returns it unchanged. For example, "Request failed" arriving in a Chinese UI
        // comes back in English, because Text's Chinese branch looks only in ChineseErrors.
        // ContainsValue walks every entry, so this check scales with the size of both tables.
        if (Translations.ContainsKey(raw) || ChineseErrors.ContainsValue(raw) || Translations.ContainsValue(raw)) return Text(raw);
        // Unrecognized text is reduced to one of two keys. A case-insensitive match on a
        // connection-failure phrase anywhere in the text, such as "dial tcp: i/o timeout", yields
        // network_error, which has a connection message in both tables. Everything else yields
        // "请求失败". A Chinese UI returns that string unchanged, and an English UI turns it into
        // "Request failed" through Translations. There are no word boundaries here, so "timeout"
        // also matches inside longer words such as "timeouts".
        return Regex.IsMatch(raw, "timeout|timed out|failed to connect|connection refused|network is unreachable|TLS handshake", RegexOptions.IgnoreCase)
            ? Text("network_error")
            : Text("请求失败");
    }

    /// <summary>
    /// Reduces a culture or locale name to "zh" or "en". Any name that begins with zh, in any
    /// letter case, counts as Chinese, so "zh-CN", "zh_Hant_TW" and "ZH" all give "zh". "en-US",
    /// "ja-JP" and the empty name of the invariant culture all give "en". Underscores become
    /// hyphens before the test, but only the first two characters decide the result. Every language
    /// other than Chinese falls back to English.
    /// </summary>
    internal static string Language(string identifier) => identifier.Replace('_', '-').StartsWith("zh", StringComparison.OrdinalIgnoreCase) ? "zh" : "en";

    /// <summary>
    /// This is the lookup that every other method here ends in. When no table entry or pattern
    /// knows a key, it returns the key itself, so an unknown key degrades to its source text
    /// instead of failing. The returned string can still hold {N} placeholders; Template fills
    /// them.
    /// </summary>
    internal static string Text(string key)
    {
        // For a Chinese UI, only ChineseErrors is consulted; Translations and Patterns are skipped
        // entirely. An English error key becomes Chinese, for example "vault is locked" becomes
        // "资料库已锁定". Anything else is returned exactly as passed in, including Chinese UI strings
        // and dotted keys such as "sync.pending".
        if (Language(CultureInfo.CurrentUICulture.Name) == "zh") return ChineseErrors.TryGetValue(key, out var value) ? value : key;
        // For an English UI, an exact, case-sensitive hit in Translations takes precedence over
        // the patterns. A listed key that carries a placeholder, such as "{0} 条待上传", therefore
        // comes back as the template "{0} pending uploads" without any regex work.
        if (Translations.TryGetValue(key, out var translated)) return translated;
        // The loop is reached only for strings missing from Translations. Typical input is a
        // message whose values were filled in before localization. For example, "已拉取远端历史；2
        // 条上传待重试：timeout" captures "2" and "timeout" and becomes "Cloud history downloaded; 2
        // uploads will retry: timeout".
        foreach (var pattern in Patterns)
        {
            // The static Regex.Match overload takes a pattern string and relies on the framework's
            // regex cache instead of a stored Regex instance. The match is case-sensitive, and
            // because of the anchors it must span the whole key.
            var match = Regex.Match(key, pattern.Pattern);
            // Groups[0] is the whole match, so Skip(1) leaves only the captured values, in order,
            // as arguments {0}, {1} for the English template. For "云同步：ready (5)" the groups are
            // "ready" and "5", giving "Cloud sync: ready (5)". Captured text is inserted as it is
            // and is not translated.
            if (match.Success) return Render(pattern.English, match.Groups.Cast<Group>().Skip(1).Select(group => group.Value).ToArray());
        }
        // Nothing matched, so the key is returned untouched. An English UI therefore shows the
        // Chinese source text or the raw code for any string that has no entry and no pattern.
        return key;
    }

    /// <summary>
    /// Replaces each {N} in the template with arguments[N], formatted with CurrentCulture rather
    /// than the UI culture. Only bare numeric placeholders are recognized, so "{0:N2}" or "%lld"
    /// stay as written. A placeholder whose index is past the end of the array, or whose digits
    /// overflow int, is left in place instead of throwing. A null argument becomes an empty string.
    /// Substitution is one pass over the template, so a value that itself contains "{1}" is not
    /// expanded again. Example: "{0} · Pending uploads: {1}" with "Synced" and 4 gives "Synced ·
    /// Pending uploads: 4".
    /// </summary>
    private static string Render(string template, object[] arguments) =>
        Regex.Replace(template, @"\{([0-9]+)\}", match => int.TryParse(match.Groups[1].Value, out var index) && index < arguments.Length
            ? Convert.ToString(arguments[index], CultureInfo.CurrentCulture) ?? string.Empty
            : match.Value);

    /// <summary>
    /// Localizes first and formats second, so the translated text decides where values go.
    /// Template("{0} 天", 7) gives "7 天" in a Chinese UI, where the key comes back as it is and is
    /// then filled. In an English UI it gives "7 days" through the "{0} days" entry. Extra
    /// arguments are ignored, and a missing argument leaves its placeholder visible. Keys written
    /// with %@, %lld or %d are returned by Text but not filled here, because Render only handles
    /// {N}.
    /// </summary>
    internal static string Template(string key, params object[] arguments) => Render(Text(key), arguments);

    /// <summary>
    /// Maps Chinese source strings, dotted keys and English error codes to English display text.
    /// Text reads it only when the UI language is not Chinese, but Error checks membership in it in
    /// both languages. Entries that map an English message to itself leave the text unchanged while
    /// still making it a known key for Error's second step. The indexer initializer means a
    /// repeated key replaces the earlier entry silently. Values with %@, %lld, %ld, %d, %s or %w
    /// are stored as they are and are not filled by Render. "简体中文" maps to itself, so the language
    /// name stays in Chinese.
    /// </summary>
    private static readonly Dictionary<string, string> Translations = new(StringComparer.Ordinal)
    {
        ["返回"] = "Back", ["取消"] = "Cancel", ["继续"] = "Continue", ["重试"] = "Retry", ["好"] = "OK",
        ["连接资料库"] = "Connect library", ["先在本机使用"] = "Start on this device",
        ["让内容，在设备间接续。"] = "Pick up your content on any device.",
        ["随手捕捉灵感，跨设备自在取用。\n文字、链接、图片和文件，都有自己的位置。"] = "Capture ideas and access them across devices.\nA place for your text, links, images and files.",
        ["好的灵感，\n值得留下。"] = "Great ideas\nare worth keeping.", ["在每台设备，\n接上你的思路。"] = "Keep your ideas flowing\non every device.",
        ["灵感收藏"] = "Ideas", ["内容在设备上加密，口令不会上传"] = "Content is encrypted on your device. Your passphrase stays private.",
        ["使用与 Mac 相同的邮箱，连接加密资料库。"] = "Use the same email as your other devices to connect your encrypted library.",
        ["邮箱地址"] = "Email address", ["高级连接设置"] = "Advanced connection settings", ["同步服务地址 https://…"] = "Sync server URL https://…",
        ["请填写与 Mac 相同的同步服务地址。手机上的 localhost 指向手机自身。"] = "Enter the same sync server URL as your other devices. On a phone, localhost refers to the phone itself.",
        ["获取验证码"] = "Send verification code", ["输入验证码"] = "Enter verification code", ["6位验证码"] = "6-digit code",
        ["下一步：解锁资料库"] = "Next: unlock library", ["邮箱验证与资料库解锁将在下一步一并完成。"] = "Email verification and library unlocking are completed together in the next step.",
        ["重新获取验证码"] = "Resend code", ["修改邮箱"] = "Change email", ["设置解密口令"] = "Set your passphrase", ["为你的资料库加一把锁。"] = "Keep your library secure.",
        ["解密口令（至少16个字符）"] = "Passphrase (at least 16 characters)", ["再次输入口令"] = "Confirm passphrase", ["记住口令，保存密钥"] = "Remember your passphrase. Save your key.",
        ["口令不能通过邮箱重置。下一步请离线保存恢复密钥。"] = "Your passphrase cannot be reset by email. Save your recovery key offline in the next step.",
        ["创建资料库"] = "Create library", ["请输入至少16个字符，并确保两次口令一致"] = "Enter at least 16 characters and make sure both passphrases match.",
        ["没有取得恢复密钥"] = "No recovery key was returned.", ["解锁并连接资料库"] = "Unlock and connect library", ["解锁你的资料库"] = "Unlock your library",
        ["输入恢复密钥，重新解锁资料库。"] = "Enter your recovery key to unlock your library.", ["输入解密口令，继续查看你的内容。"] = "Enter your passphrase to access your content.",
        ["恢复密钥"] = "Recovery key", ["解密口令"] = "Passphrase", ["首次创建云资料库"] = "Create a new cloud library",
        ["再次输入新口令"] = "Confirm new passphrase", ["已有资料库请使用原口令；新资料库口令至少16个字符。"] = "Use the original passphrase for an existing library. A new library requires at least 16 characters.",
        ["验证并连接"] = "Verify and connect", ["使用恢复密钥解锁"] = "Unlock with recovery key", ["解锁"] = "Unlock", ["使用解密口令"] = "Use passphrase", ["使用恢复密钥"] = "Use recovery key",
        ["秘密只在本机解锁，不会通过邮箱重置。"] = "Your secret unlocks your library locally and cannot be reset by email.", ["本地开发验证码已填入，不代表邮件送达。"] = "A local development code was filled in. This does not confirm email delivery.",
        ["已请求验证码，请查看邮箱。"] = "Code requested. Check your email.",
        ["保存恢复密钥"] = "Save your recovery key", ["忘记口令时，这是恢复资料库的唯一方式。请保存到安全的离线位置，切勿发送给他人。"] = "This is the only way to recover your library if you forget your passphrase. Keep it somewhere safe offline and never share it.",
        ["我已离线保存恢复密钥"] = "I have saved my recovery key offline", ["此页只显示当前资料库的真实恢复材料"] = "This is the recovery key for your current library.", ["资料库已隐藏"] = "Library hidden",
        ["正在打开资料库"] = "Opening library", ["操作未完成"] = "Action could not be completed", ["未分组"] = "Ungrouped",
        ["资料库"] = "Library", ["分组"] = "Groups", ["设置"] = "Settings",
        ["保存"] = "Save", ["完成"] = "Done", ["分享"] = "Share", ["删除"] = "Delete", ["刷新"] = "Refresh", ["关闭"] = "Close",
        ["文字"] = "Text", ["图片"] = "Image", ["文件"] = "File", ["文件夹"] = "Folder", ["链接"] = "Link", ["全部"] = "All", ["最近"] = "Recent", ["最近内容"] = "Recent items",
        ["收藏"] = "Favorite", ["取消收藏"] = "Remove favorite", ["我的分组"] = "My groups", ["新建分组"] = "New group", ["分组名称"] = "Group name", ["选择分组"] = "Choose group", ["移到分组"] = "Move to group", ["所属分组"] = "Group",
        ["添加内容"] = "Add content", ["新建文字"] = "New text", ["粘贴并保存"] = "Paste and save", ["从文件导入"] = "Import from Files",
        ["复制"] = "Copy", ["复制内容"] = "Copy content", ["复制图片"] = "Copy image", ["在浏览器打开"] = "Open in browser", ["打开预览"] = "Open preview", ["图片预览"] = "Image preview", ["文件预览"] = "File preview", ["打开完整图片"] = "Open full image", ["导出 / 分享"] = "Export / share", ["分享文件"] = "Share file", ["内容详情"] = "Item details", ["内容操作"] = "Item actions", ["未命名内容"] = "Untitled item", ["内容已移除"] = "Item removed", ["此内容可能已在其他设备删除。"] = "This item may have been deleted on another device.", ["删除内容"] = "Delete item", ["删除此内容？"] = "Delete this item?", ["删除会同步到已连接的设备，无法在 App 内撤销。"] = "Deletion syncs to connected devices and cannot be undone in the app.",
        ["放弃草稿"] = "Discard draft", ["放弃尚未保存的文字？"] = "Discard unsaved text?", ["记下值得留下的内容…"] = "Write something worth keeping…",
        ["搜索文字、文件名与分组"] = "Search text, filenames and groups", ["浏览范围"] = "Browse", ["还没有内容"] = "No items yet", ["没有匹配的内容"] = "No matching items",
        ["点击右上角＋，保存文字、图片或文件。"] = "Tap + at the top right to save text, images or files.", ["尝试其他关键词或内容类型。"] = "Try a different keyword or content type.",
        ["选择一条内容"] = "Select an item", ["在资料库中查看文字、图片或文件"] = "View text, images or files from your library",
        ["账户与同步"] = "Account and sync", ["账户已连接"] = "Account connected", ["账户已断开"] = "Account disconnected", ["本机资料库"] = "Local library",
        ["连接账户，在设备间接续"] = "Connect your account to continue across devices", ["重新验证连接"] = "Verify connection again", ["本机隐私"] = "Privacy on this device", ["同步详情"] = "Sync details",
        ["授权设备"] = "Authorized devices", ["设备"] = "Device", ["登录记录"] = "Sign-in activity", ["历史保留"] = "History retention", ["附件与本机存储"] = "Attachments and local storage",
        ["如何保存内容"] = "How to save content", ["关于 Clipper"] = "About Clipper", ["关于"] = "About", ["断开同步连接"] = "Disconnect sync", ["断开同步连接？"] = "Disconnect sync?", ["断开连接"] = "Disconnect",
        ["保留本机加密资料库，重新连接后才能继续同步。"] = "Your encrypted library stays on this device. Reconnect to resume syncing.", ["本机历史与待上传内容会保留。其他设备的接收状态以对应设备为准。"] = "Local history and pending uploads are kept. Check other devices for their own receiving status.",
        ["永久保留"] = "Keep forever", ["本机历史仍可使用"] = "Local history remains available", ["已保存的文字和本机附件可离线使用。网络恢复后重试同步。"] = "Saved text and local attachments are available offline. Retry sync when the network returns.",
        ["附件使用时下载"] = "Download attachments when needed", ["历史先同步，附件在打开、复制图片或导出时下载。"] = "History syncs first. Attachments download when you open, copy an image or export.",
        ["最近成功"] = "Last successful sync", ["立即同步 / 重试"] = "Sync now / retry", ["管理授权设备"] = "Manage authorized devices", ["同步成功表示本机操作已上传并拉取历史；设备已授权不代表它已收到全部内容。"] = "A successful sync means this device uploaded its changes and fetched history. Authorization does not mean another device has received every item.",
        ["分享入口暂不可用"] = "Sharing is currently unavailable", ["当前安装的 App Group 不可用，请使用正确签名的构建；仍可在主 App 添加内容。"] = "The installed App Group is unavailable. Use a correctly signed build. You can still add content in the main app.",
        ["当前只在本机保存。连接与 Mac 相同的账户后才会同步。"] = "Content is currently saved only on this device. Connect the same account as your other devices to sync.",
        ["连接账户后查看授权设备"] = "Connect your account to view authorized devices", ["暂无可显示的设备，请刷新。"] = "No devices to display. Try refreshing.", ["当前设备"] = "This device", ["已撤销"] = "Revoked",
        ["已授权"] = "Authorized", ["撤销"] = "Revoke", ["撤销设备授权"] = "Revoke device access", ["资料库口令"] = "Library passphrase",
        ["验证口令并撤销"] = "Verify passphrase and revoke", ["撤销阻止后续云端访问，无法远程抹除该设备已经解密保存的内容。"] = "Revocation prevents future cloud access. It cannot remotely erase content already decrypted on that device.",
        ["暂无登录记录，可刷新重试。"] = "No sign-in activity to display. Try refreshing.", ["连接账户后查看登录记录"] = "Connect your account to view sign-in activity",
        ["记录反映账户访问与授权活动，不代表其他设备已收到全部内容。"] = "These records show account access and authorization activity. They do not confirm content delivery to other devices.",
        ["隐藏任务切换预览"] = "Hide the app switcher preview", ["应用切换器中不显示内容，避免敏感信息泄露。"] = "Content is hidden in the app switcher to protect private information.",
        ["主动粘贴，安心保存"] = "Paste when you choose", ["只有点击粘贴按钮时才读取剪贴板。iPhone 和 iPad 不在后台连续读取。"] = "The clipboard is read only when you tap Paste. iPhone and iPad do not monitor it continuously in the background.",
        ["自动清理未收藏的旧内容"] = "Automatically remove old items that are not favorites", ["收藏内容不会自动清理"] = "Favorites are not automatically removed", ["清理产生的删除会同步至已连接设备。缩短期限可能永久删除旧内容，保存前请确认。"] = "Deletions sync to connected devices. A shorter retention period may permanently remove older items. Review before saving.",
        ["保存并允许清理旧内容"] = "Save and allow removal of old items", ["未收藏的过期内容将被删除并同步，无法在 App 内撤销。"] = "Expired items that are not favorites will be deleted and synced. This cannot be undone in the app.",
        ["附件按需下载"] = "Download attachments on demand", ["清理无引用附件"] = "Remove unreferenced attachments", ["仅清理本机不再被历史或待上传队列引用的附件，不删除历史。"] = "Only local attachments no longer referenced by history or pending uploads are removed. History is kept.",
        ["已导出到文件 App 的副本由你管理。清理不会替你移除这些副本。"] = "You manage copies exported to Files. This cleanup does not remove those copies.", ["清理本机无引用附件？"] = "Remove unreferenced local attachments?",
        ["清理"] = "Clean up", ["保留历史和待上传内容，结果以实际清理完成为准。"] = "History and pending uploads are kept. Results reflect the completed cleanup.",
        ["三种简单方式，留住有用的内容。"] = "Three simple ways to keep useful content.", ["打开资料库，点击＋，选择粘贴。可保存文字、链接或图片。"] = "Open your library, tap + and choose Paste. Save text, links or images.",
        ["从其他 App 分享"] = "Share from another app", ["在系统分享菜单选择 Clipper，点击加密保存。打开主 App 解锁后，内容才会加入历史。"] = "Choose Clipper in the system share menu and tap Encrypt and save. Content enters your history after you open and unlock the main app.",
        ["选择图片、PDF或普通文件，单个文件最大20 MiB。分享扩展单项上限10 MiB。"] = "Choose an image, PDF or regular file up to 20 MiB. The share extension supports up to 10 MiB per item.",
        ["首次分享前先解锁"] = "Unlock before sharing for the first time", ["请先打开主 App 并解锁资料库，初始化当前设备的加密分享入口。"] = "Open the main app and unlock your library first to initialize encrypted sharing on this device.",
        ["Mac 可以在解锁时记录剪贴板，并从顶部菜单栏面板取用；移动端使用主动粘贴、文件导入和系统分享。"] = "Mac can capture clipboard content while unlocked and offers a menu bar panel. Mobile devices use explicit paste, file import and system sharing.",
        ["为每一次灵感，留一个位置。"] = "A place for every idea.", ["本机加密保存"] = "Encrypted on your device", ["在你的 iPhone、iPad 和 Mac 之间接续。"] = "Continue across your iPhone, iPad and Mac.",
        ["隐私说明"] = "Privacy information", ["使用帮助"] = "Help", ["只有主动点击粘贴时才读取剪贴板。文件导入上限20 MiB。"] = "The clipboard is read only when you tap Paste. File imports are limited to 20 MiB.",
        ["附件在打开预览时下载，离线时可使用已保存的本机附件。"] = "Attachments download when you open a preview. Locally saved attachments are available offline.",
        ["附件在打开或导出时下载。已保存在本机的附件可离线使用。"] = "Attachments download when opened or exported. Locally saved attachments are available offline.",
        ["打开时下载附件"] = "Download attachment when opened", ["分组数量表示当前设备已保存的历史，不代表其他设备接收状态。"] = "Group counts reflect history saved on this device, not delivery to other devices.",
        ["已保存到本机资料库"] = "Saved to local library", ["已复制，可返回其他 App 粘贴"] = "Copied. Return to another app to paste.", ["此附件请使用导出 / 分享"] = "Use Export / share for this attachment.", ["剪贴板中没有可保存的文字或图片"] = "The clipboard has no text or image to save.", ["图片超过20 MiB，请从文件导入"] = "Image exceeds 20 MiB. Try importing from Files.", ["导入上限20 MiB"] = "Import limit is 20 MiB.", ["请选择不超过20 MiB的普通文件"] = "Choose a regular file no larger than 20 MiB.", ["文件已保存到本机"] = "File saved on this device",
        ["操作失败"] = "Action failed", ["App Group 不可用"] = "App Group unavailable", ["Go 核心返回了无效响应"] = "The app core returned an invalid response.",
        ["等待同步"] = "Waiting to sync", ["新设备已授权"] = "New device authorized", ["设备授权已撤销"] = "Device access revoked", ["邮箱验证登录"] = "Email sign-in", ["账户活动"] = "Account activity",
        ["会员已同步至此 Clipper 账户。"] = "Membership synced to this Clipper account.", ["购买状态同步中，请稍后刷新。如购买属于其他 Clipper 账户，请登录原账户。"] = "Purchase status is syncing. Refresh shortly. If the purchase belongs to another Clipper account, sign in to that account.",
        ["商店套餐暂不可用，请稍后重试。"] = "Store plans are currently unavailable. Try again later.", ["请先连接并验证你的 Clipper 账户。"] = "Connect and verify your Clipper account first.", ["暂时无法验证会员，请稍后刷新。"] = "Membership cannot be verified right now. Refresh later.",
        ["此账户已有会员，请管理现有订阅，避免重复购买。"] = "This account already has a membership. Manage the existing subscription to avoid duplicate purchases.",
        ["同一账户，在手机、Mac 和 Windows 接续。10 GB 加密云存储，剪贴板历史和文件同步。"] = "One account across your devices. 10 GB of encrypted cloud storage with clipboard history and file sync.",
        ["端到端加密保持不变；付款平台不会收到你的剪贴板内容或解密密钥。"] = "End-to-end encryption stays in place. Payment providers do not receive your clipboard content or decryption keys.",
        ["当前会员"] = "Current membership", ["连接资料库后，可查看和购买会员。"] = "Connect your library to view or purchase a membership.",
        ["状态"] = "Status", ["暂时无法验证"] = "Temporarily unavailable", ["Pro 已开通"] = "Pro active", ["免费试用中"] = "Free trial active", ["预览访问"] = "Preview access", ["未订阅"] = "No subscription", ["有效期"] = "Access until",
        ["从 App Store 订阅，请在 App Store 管理。"] = "Subscribed through the App Store. Manage your subscription in the App Store.", ["从网页订阅，所有已登录设备共享会员。"] = "Subscribed on the website. Membership is shared across signed-in devices.",
        ["刷新会员"] = "Refresh membership", ["自动续期订阅"] = "Auto-renewable subscriptions", ["月付"] = "Monthly", ["年付"] = "Yearly",
        ["正在等待商店提供可购买的套餐。"] = "Waiting for available plans from the App Store.", ["确认后从 Apple 账户扣款并自动续期，除非在当前周期结束至少 24 小时前取消。价格以系统确认页为准。"] = "Payment is charged to your Apple account after confirmation. Subscriptions renew automatically unless canceled at least 24 hours before the current period ends. The system confirmation screen shows the final price.",
        ["恢复 App Store 购买"] = "Restore App Store purchases", ["管理 App Store 订阅"] = "Manage App Store subscriptions",
        ["前往网页管理会员"] = "Manage membership on the website", ["前往网页查看月付和年付"] = "View monthly and yearly plans on the website", ["隐私政策"] = "Privacy policy", ["服务条款"] = "Terms of use",
        ["正在验证…"] = "Verifying…", ["auth.codeFor"] = "Verification code for your email\n%@", ["auth.resendAfter"] = "Resend in %lld seconds", ["retention.days"] = "%lld days",
        ["服务暂不可用，请稍后重试。"] = "The service is temporarily unavailable. Please try again later.", ["管理"] = "Manage", ["正在加载授权设备…"] = "Loading authorized devices…", ["设备列表暂不可用，请重试。"] = "The device list is unavailable. Please retry.",
        ["sync.pending.one"] = "1 change waiting to upload", ["sync.pending"] = "%lld changes waiting to upload", ["device.lastActive"] = "Last active %@",
        ["device.revokeConfirm"] = "Revoke cloud access for %@? Already decrypted content cannot be erased remotely.", ["retention.confirm"] = "Keep history for %lld days?",
        ["storage.removed"] = "Removed %lld unreferenced attachments", ["app.version"] = "Version %@", ["library.count"] = "%lld items on this device", ["share.inboxError"] = "Share inbox: %@", ["group.savePartial"] = "Text saved. Grouping failed: %@",
        ["仅本机"] = "On this device only", ["仅保存在本机"] = "Saved on this device only",
        ["资料库已锁定"] = "Library locked", ["正在同步"] = "Syncing", ["授权失效，请重新连接账户"] = "Authorization expired. Reconnect your account.",
        ["同步失败，记录仍保存在本机"] = "Sync failed. Your history is saved on this device.", ["历史已同步；附件按需下载"] = "History synced; attachments download on demand",
        ["已退出云同步；本机历史保留"] = "Disconnected from cloud sync; local history kept", ["已在本机断开；服务端会话未确认注销"] = "Disconnected locally; server sign-out is unconfirmed",
        ["editor.bytes"] = "%lld / 32768 bytes", ["item.created"] = "Created %@", ["保存到 Clipper"] = "Save to Clipper",
        ["加密保存"] = "Encrypt and save", ["请先打开 Clipper 并解锁资料库。"] = "Open Clipper and unlock your library first.",
        ["一次最多分享 20 项。"] = "Share up to 20 items at a time.", ["无法读取文件"] = "Unable to read the file.", ["分享文件上限 10 MiB；更大文件请在主 App 导入。"] = "Shared files are limited to 10 MiB. Import larger files in the main app.",
        ["图片过大"] = "The image is too large.", ["不支持的图片表示"] = "Unsupported image format.", ["分享文字上限 32 KiB，请作为文件导入。"] = "Shared text is limited to 32 KiB. Import longer text as a file.",
        ["加密失败"] = "Encryption failed.", ["已加密暂存。打开 Clipper 并解锁后，内容会加入历史。"] = "Saved to the encrypted inbox. Open Clipper and unlock your library to add the content to your history.",
        ["重试未保存的内容"] = "Retry unsaved items", ["分享文件上限 10 MiB"] = "Shared files are limited to 10 MiB.", ["用户取消"] = "Canceled by user",
        ["share.ready"] = "Ready to save %lld items.\nContent is saved encrypted and enters history after you unlock the main app.", ["share.partial"] = "Saved %lld items.\n%@",
        ["清除搜索"] = "Clear search",
        ["下载附件完整性验证失败"] = "Downloaded attachment failed its integrity check.", ["不支持的客户端操作"] = "Unsupported app action.", ["云资料库密钥包损坏"] = "The cloud library key envelope is damaged.", ["云资料库身份不匹配"] = "The cloud library identity does not match.",
        ["会话刷新响应无效"] = "The session refresh response is invalid.", ["保留期限只能是 0、7、30 或 90 天"] = "Choose forever, 7, 30 or 90 days for history retention.", ["历史分页超过限制，请重新同步"] = "History paging exceeded its limit. Sync again.", ["历史记录签名或密钥时期不正确"] = "A history signature or key epoch is invalid.",
        ["同步地址无效，不能包含凭据、查询参数或片段"] = "The sync URL cannot include credentials, query parameters or fragments.", ["同步服务必须使用 HTTPS；HTTP 仅允许本机开发服务"] = "Use HTTPS for the sync service. HTTP is supported only for local development.",
        ["同步服务返回了无法识别的数据"] = "The sync service returned unrecognized data.", ["同步游标未前进"] = "The sync cursor did not advance. Try syncing again.", ["客户端已关闭"] = "The app core is closed.", ["开关设置必须为布尔值"] = "The switch setting must be a Boolean.",
        ["当前设备请使用退出云同步"] = "Use Disconnect sync for the current device.", ["当前资料库已连接其他账户，请保留并导出后再切换"] = "This library is connected to another account. Back up and export it before switching.", ["必须是整数"] = "Enter a whole number.",
        ["新账户尚无资料库，请设置新解密口令"] = "This account has no library yet. Set a new passphrase.", ["无法连接同步服务，请检查网络后重试"] = "Cannot connect to the sync service. Check your network and try again.", ["服务器响应过大"] = "The server response exceeds the size limit.",
        ["服务器登录响应不完整"] = "The sign-in response is incomplete.", ["本地附件完整性验证失败"] = "The local attachment failed its integrity check.", ["来源排除设置无效"] = "The excluded source setting is invalid.", ["此内容没有本机图片缩略图"] = "This item has no local image thumbnail.",
        ["此资料库正在由另一个客户端使用，请先退出旧进程"] = "Another app process is using this library. Close that process first.", ["缺少设置值"] = "A setting value is missing.", ["设备名称密文损坏"] = "The encrypted device name is damaged.", ["设备授权签名验证失败"] = "The device authorization signature is invalid.",
        ["设备签名密钥无效"] = "The device signing key is invalid.", ["请先连接 Clipper 账户"] = "Connect your Clipper account first.", ["请求过大"] = "The request exceeds the size limit.", ["资料库密钥状态变化，请核对账号后重新解锁"] = "The library key state changed. Check your account and unlock again.",
        ["资料库目录不能为空"] = "The library directory is required.", ["资料库身份变化"] = "The library identity changed.", ["资料库锁路径不安全"] = "The library lock path is unsafe.", ["邮箱设置无效"] = "The email setting is invalid.",
        ["附件上传连接失败"] = "The attachment upload connection failed.", ["附件响应超过声明大小"] = "The attachment response exceeds its declared size.", ["附件大小无效"] = "The attachment size is invalid.",
        ["附件未在本机且尚未连接云端"] = "This attachment is not on this device. Connect to cloud sync to download it.", ["附件清单与签名不一致"] = "The attachment manifest and signature do not match.", ["非法 API 路径"] = "Invalid API path.",
        ["unable to unlock vault"] = "unable to unlock vault", ["vault is locked"] = "vault is locked", ["passphrase must contain at least 16 characters"] = "passphrase must contain at least 16 characters", ["clip not found"] = "clip not found",
        ["group must contain 1 to 80 characters"] = "group must contain 1 to 80 characters", ["local vault already exists"] = "local vault already exists", ["unlock existing vault before joining"] = "unlock existing vault before joining",
        ["export and back up local history and pending operations before joining"] = "export and back up local history and pending operations before joining", ["text must be nonempty and at most 32 KiB"] = "text must be nonempty and at most 32 KiB",
        ["target already exists"] = "target already exists", ["attachment integrity check failed"] = "attachment integrity check failed", ["file exceeds size limit"] = "file exceeds size limit",
        ["粘贴图片.png"] = "Pasted image.png", ["无法连接购买服务，请检查网络后重试。"] = "Cannot connect to the purchase service. Check your network and try again.",
        ["此设备不允许购买，请检查 App Store 账户与购买限制。"] = "Purchases are not allowed on this device. Check your App Store account and purchase restrictions.", ["付款正在等待处理或批准，完成后请刷新会员。"] = "Payment is pending processing or approval. Refresh your membership once it completes.",
        ["购买属于其他 Clipper 账户，请登录原账户恢复。"] = "This purchase belongs to another Clipper account. Sign in to the original account to restore it.", ["购买凭证暂时无法验证，请稍后恢复购买。"] = "The purchase receipt cannot be verified right now. Try restoring purchases later.",
        ["请解锁资料库后重新导入。"] = "Unlock your library and import the content again.", ["文字与富文本合计不能超过32 KiB。"] = "Text and rich text together must not exceed 32 KiB.", ["内容预览"] = "Content preview", ["文件名"] = "Filename", ["大小"] = "Size",
        ["确认保存后才会加入资料库，取消不会保存此内容。"] = "Content is added to your library only after you save. Canceling does not save it.", ["保存前预览"] = "Review before saving", ["正在读取内容…"] = "Reading content…",
        ["今天"] = "Today", ["昨天"] = "Yesterday", ["更早"] = "Earlier", ["selection.count"] = "%ld selected", ["batch.summary"] = "%ld completed · %ld failed",
        ["资料库已锁定或操作已中止，请解锁后重试。"] = "The library was locked or the operation stopped. Unlock and try again.", ["每项独立保存。失败的内容仍保留选择，可关闭此页后重试。"] = "Each item is saved separately. Failed items stay selected; close this page to retry.",
        ["操作结果"] = "Operation results", ["已完成"] = "Completed", ["未完成"] = "Not completed", ["全选"] = "Select all", ["选择"] = "Choose", ["更多"] = "More", ["删除所选内容？"] = "Delete selected items?", ["所选文件"] = "Selected files", ["批量导入文件"] = "Import multiple files",
        ["确认后逐个保存。单个文件失败不会影响其他文件，完成后会显示每项结果。"] = "Files are saved one at a time after confirmation. A failed file does not affect the others. Each result is shown afterward.",
        ["已保存的文件无需重复导入。未完成的文件可重新选择后导入。"] = "Saved files do not need to be imported again. Select unfinished files again to retry.", ["正在导入文件…"] = "Importing files…", ["此格式暂不支持预览"] = "Preview is unavailable for this format",
        ["文件已准备好，可通过系统分享保存到文件或交给其他 App 打开。"] = "The file is ready. Use the share sheet to save it to Files or open it in another app.", ["导出文件夹"] = "Export folder",
        ["只重试尚未保存的文件，已成功保存的文件不会重复导入。"] = "Only unsaved files are retried. Successfully saved files are not imported again.", ["重试未完成的导入"] = "Retry unfinished imports", ["有尚未完成的导入"] = "Some imports are unfinished", ["选择其他文件"] = "Choose other files",
        ["选择其他文件会放弃之前未完成的导入列表，已保存的文件会保留。"] = "Choosing other files discards the previous unfinished import list. Saved files are kept.", ["已选择"] = "Selected",
        ["拖入内容不包含可保存的文字或链接。"] = "The dropped item contains no text or link to save.", ["拖入文字或链接，预览后保存"] = "Drop text or a link to review before saving", ["请逐条拖入文字或链接。"] = "Drop one text item or link at a time.",
        ["拖入内容，预览后保存"] = "Drop content to review before saving", ["每次最多拖入20个附件。"] = "Drop up to 20 attachments at a time.", ["请先重试或放弃上次未完成的导入。"] = "Retry or discard the previous unfinished import first.", ["拖入的附件"] = "Dropped attachment",
        ["请逐条拖入文字或链接；多个附件可以一起拖入。"] = "Drop text or links one at a time. Multiple attachments can be dropped together.", ["旧版资料库：使用原口令连接"] = "Legacy library: connect with your original passphrase", ["创建本机资料库"] = "Create a local library",
        ["设备将安全保存自动解锁凭据。请在下一步导出恢复文件。"] = "Your device will securely store the credentials for automatic unlock. Export a recovery file in the next step.", ["使用设备安全凭据解锁"] = "Unlock with device credentials",
        ["此设备没有已保存的凭据，请使用原口令或恢复文件。"] = "No credentials are saved on this device. Use your original passphrase or a recovery file.",
        ["所有可信设备不可用时，请使用恢复文件恢复资料库。请保存到安全的离线位置，切勿发送给他人。"] = "If all trusted devices become unavailable, use your recovery file to recover the library. Store it in a secure offline location and never send it to anyone.",
        ["保存恢复文件…"] = "Save recovery file…", ["在已授权设备输入此授权码"] = "Enter this code on an authorized device", ["请在两台设备上核对指纹。授权码会过期。"] = "Compare the fingerprint on both devices. The authorization code expires.",
        ["检查授权结果"] = "Check authorization status", ["仍在等待已有设备批准。"] = "Waiting for approval from an existing device.", ["取消此请求"] = "Cancel this request", ["扫描授权二维码"] = "Scan authorization QR code",
        ["新设备 / 浏览器授权码"] = "New device / browser authorization code", ["检查授权请求"] = "Check authorization request", ["我已在请求设备核对相同指纹"] = "I verified the matching fingerprint on the requesting device", ["授权此设备"] = "Authorize this device",
        ["导出恢复文件…"] = "Export recovery file…", ["刷新浏览器授权"] = "Refresh browser authorizations", ["取消授权"] = "Cancel authorization", ["导入恢复文件…"] = "Import recovery file…",
        ["恢复文件可解锁资料库，请保存到安全位置。切勿发送给他人。"] = "The recovery file can unlock your library. Store it securely and never send it to anyone.", ["相机暂不可用，请手动输入授权码。"] = "The camera is unavailable. Enter the authorization code manually.",
        ["设备授权与恢复"] = "Device authorization and recovery", ["撤销将阻止该设备后续访问，已解密内容无法远程抹除。"] = "Revoking access prevents future access from this device. Content already decrypted cannot be erased remotely.",
        ["authorization.kind"] = "Type: %@", ["保存恢复文件"] = "Save your recovery file", ["group already exists"] = "A group with this name already exists.",
        ["删除 Clipper 账户"] = "Delete Clipper account", ["账户删除"] = "Account deletion", ["删除请求已登记"] = "Deletion request registered",
        ["请求已提交至服务器后台处理。本机同步已断开；登记成功不代表清理已经完成。"] = "Your request has been registered for server processing and this device is disconnected from sync. Registration does not mean cleanup is complete.",
        ["删除将永久移除 Clipper 服务器上的账户、加密历史、附件与设备授权，无法撤销。"] = "Deletion permanently removes your account, encrypted history, attachments and device authorizations from Clipper servers. This cannot be undone.",
        ["本机加密资料库会保留，其他设备已有的本机副本不会被远程抹除。"] = "Your encrypted library on this device is kept. Existing local copies on other devices are not remotely erased.",
        ["删除账户不会取消 Apple 或其他平台的订阅。请前往购买平台管理或取消订阅。"] = "Deleting your account does not cancel subscriptions purchased through Apple or other platforms. Manage or cancel subscriptions where you purchased them.",
        ["管理 Apple 订阅"] = "Manage Apple subscriptions", ["我了解删除不可撤销，且不会取消订阅。"] = "I understand deletion cannot be undone and does not cancel subscriptions.", ["提交账户删除请求"] = "Submit account deletion request",
        ["请先确认账户删除及订阅说明"] = "Please acknowledge the account deletion and subscription information.", ["服务器未返回有效的删除请求凭据"] = "The server did not return a valid deletion request receipt.",
        ["删除请求已登记，但本机状态未保存；请断开同步连接"] = "Your deletion request was registered, but the local state could not be saved. Disconnect from sync.", ["删除请求已登记；本机已断开同步"] = "Deletion request registered; this device is disconnected from sync.",
        ["提交请求后，本机将断开同步。删除会在服务器后台处理。"] = "After submitting your request, this device will disconnect from sync. Deletion is processed on the server.",
        ["登录 Clipper"] = "Sign in to Clipper", ["登录后，安全保存并同步你的剪贴板历史。"] = "Sign in to securely save and sync your clipboard history.", ["请先打开 Clipper 并登录。"] = "Open Clipper and sign in first.",
        ["好想法，"] = "Good ideas,", ["留在手边。"] = "always at hand.", ["从上次停下的地方继续。"] = "Pick up where you left off.", ["文字、链接与灵感，随设备同行。"] = "Your words, links and ideas, across your devices.",
        ["下一次灵感，从这里开始"] = "A place for your next idea", ["文字 · 刚刚保存"] = "Text · Just saved", ["值得收藏的好链接"] = "A link worth keeping", ["链接 · 已收藏"] = "Link · Saved", ["在你的设备间接着用"] = "Continue on your other devices",
        ["内容在设备上加密"] = "Content encrypted on your device", ["设置账户密码"] = "Set your account password", ["验证邮箱后设置密码，下次可直接登录。"] = "Verify your email and set a password for next time.",
        ["登录一次，下次打开接着用。"] = "Sign in once. Pick up where you left off.", ["登录方式"] = "Sign-in method", ["密码登录"] = "Password", ["验证码登录"] = "Email code", ["账户密码"] = "Account password", ["新密码"] = "New password",
        ["确认新密码"] = "Confirm new password", ["隐藏密码"] = "Hide password", ["显示密码"] = "Show password", ["隐藏"] = "Hide", ["显示"] = "Show", ["使用 8–128 个字符，可包含空格。"] = "Use 8–128 characters. Spaces are welcome.",
        ["设置后，其他设备需要重新登录一次。"] = "Your other devices will need to sign in again.", ["保存密码并登录"] = "Save password and sign in", ["验证并登录"] = "Verify and sign in", ["忘记密码 / 首次设置密码"] = "Forgot password / Set a password",
        ["在此设备保持登录，可随时从账户中退出。"] = "Stay signed in on this device. Sign out anytime in your account.", ["两次输入的密码不一致。"] = "The passwords do not match.", ["正在找回你的工作台"] = "Reconnecting to your workspace",
        ["暂时无法确认登录状态，请检查网络后重试。"] = "Unable to check your session. Check your connection and try again.", ["重新连接"] = "Reconnect", ["正在恢复登录状态…"] = "Restoring your session…",
        ["邮箱或密码不正确。未设置密码时可使用验证码登录。"] = "Incorrect email or password. You can also sign in with an email code.", ["请使用 8–128 个字符设置账户密码。"] = "Use 8–128 characters for your account password.",
        ["验证邮箱后设置新密码"] = "Set a new password after email verification", ["在此设备保持登录，下次打开接着用"] = "Stay signed in on this device", ["新密码（8–128 个字符）"] = "New password (8–128 characters)",
        ["资料库密钥只保存在你的设备上"] = "Your library key stays on your devices", ["邮箱已验证，请设置密码后继续。"] = "Email verified. Set a password to continue.",
        ["Clipper 首页"] = "Clipper home", ["主导航"] = "Main navigation", ["功能"] = "Features", ["隐私与安全"] = "Privacy & security", ["价格"] = "Pricing", ["下载"] = "Download", ["账户中心"] = "Account", ["登录"] = "Log in",
        ["我的工作台"] = "My workspace", ["免费开始"] = "Start free", ["切换菜单"] = "Toggle menu", ["让每一次复制，都有下文。"] = "Give every copy a next step.", ["客户端"] = "Apps",
        ["Clipper · 正在构建，更自在的工作流"] = "Clipper · A smoother workflow, in progress", ["值得被记住。"] = "are worth keeping.", ["你的下一段流畅工作，"] = "Your next smooth workflow", ["从这里开始。"] = "starts here.",
        ["一段灵感"] = "An idea", ["一个好链接"] = "A useful link", ["只有你能打开"] = "Only you can unlock", ["3 天免费试用"] = "3-day free trial", ["无需信用卡"] = "No credit card required", ["创建你的账户"] = "Create your account", ["欢迎回来"] = "Welcome back",
        ["输入邮箱，开始你的 3 天免费试用。"] = "Enter your email to start your 3-day free trial.", ["用邮箱验证码，回到你的工作台。"] = "Use an email code to return to your workspace.", ["验证码已发送至"] = "Code sent to", ["更换邮箱"] = "Change email",
        ["6 位验证码"] = "6-digit verification code", ["本地开发预览"] = "Local development preview", ["没有发送真实邮件。测试验证码："] = "No email was sent. Test code:", ["验证并继续"] = "Verify & continue", ["发送验证码"] = "Send verification code",
        ["重新发送验证码"] = "Resend code", ["已有账户？"] = "Already have an account?", ["第一次使用？"] = "New here?", ["去登录"] = "Log in", ["创建账户"] = "Create account",
        ["邮箱用于身份验证。首次验证会自动创建账户。"] = "Email verifies your identity. Your first verification creates an account.", ["解锁口令和恢复密钥，仅在客户端中使用。"] = "Your unlock passphrase and recovery key are used only in the apps.",
        ["查看隐私与安全说明"] = "Read about privacy & security", ["正在载入账户…"] = "Loading your account…", ["个人工作台"] = "Personal workspace", ["账户导航"] = "Account navigation", ["账户概览"] = "Overview", ["套餐与账单"] = "Plan & billing",
        ["设备与记录"] = "Devices & activity", ["账户安全"] = "Account security", ["获取客户端"] = "Get the apps", ["你的内容，只对你可见。"] = "Your content is yours alone.", ["工作台不读取剪贴板内容。"] = "The workspace does not read your clipboard.",
        ["个人账户"] = "Personal account", ["退出登录"] = "Log out", ["返回官网"] = "Back to website", ["本地开发环境"] = "Local development", ["账户连接正常"] = "Account connected", ["一切就绪，接着创造。"] = "Ready for your next idea.",
        ["这里管理你的账户与同步服务，你的剪贴板留在客户端。"] = "Manage your account and membership here. Your clipboard stays in the apps.", ["工作流，继续畅通。"] = "Keep your workflow moving.", ["本机历史，依然属于你。"] = "Your local history stays yours.",
        ["无需绑卡，也不会在试用结束后自动扣费。"] = "No card needed. Your trial never automatically charges you.", ["在客户端联网并解锁保险库后，即可继续加密同步。"] = "Connect an app and unlock your vault to continue encrypted sync.",
        ["选择套餐，恢复上传新的加密内容。已同步内容仍可取回。"] = "Choose a plan to resume new uploads. Previously synced content remains available.", ["查看我的套餐"] = "View my plan", ["选择套餐"] = "Choose a plan", ["内容由你掌握"] = "You control your content",
        ["云端存储"] = "Cloud storage", ["10 GB 容量 · 仅存储加密后的数据"] = "10 GB · Encrypted data only", ["已登记设备"] = "Registered devices", ["台"] = "devices", ["查看设备状态"] = "View device status",
        ["解锁保险库后，客户端才会登记设备"] = "Devices register after you unlock your vault", ["让你的工作流，连起来"] = "Connect your workflow", ["从这里开始"] = "Start here", ["查看各个平台的开发与下载状态。"] = "See development and download status for each platform.",
        ["查看客户端"] = "View apps", ["创建或解锁保险库"] = "Create or unlock a vault", ["在客户端设置独立口令，并保管恢复密钥。"] = "Set a separate passphrase in the app and keep your recovery key safe.", ["了解解锁机制"] = "How unlocking works",
        ["在另一台设备继续"] = "Continue on another device", ["同一邮箱登录、解锁，联网后同步密文历史。"] = "Log in with the same email, unlock your vault, then sync encrypted history online.", ["查看已登记设备"] = "View registered devices",
        ["已根据 Stripe 当前状态更新账单。"] = "Billing updated from the current Stripe status.", ["选个适合你的节奏。"] = "Find your rhythm.", ["一个个人账户，连接你的设备。付款由 Stripe 安全处理。"] = "One personal account for your devices. Payments securely handled by Stripe.",
        ["你已从支付页面返回。请更新付款状态，到账以 Stripe 校验结果为准。"] = "You have returned from checkout. Refresh payment status; access follows Stripe verification.", ["更新状态"] = "Refresh status",
        ["付款流程已取消，你可以稍后再选择。"] = "Checkout was canceled. You can choose a plan later.", ["当前套餐"] = "Current plan", ["已取消续费，可用至"] = "Renewal canceled. Available until", ["试用截止"] = "Trial ends", ["当前周期截止"] = "Current period ends",
        ["一次购买，长期有效"] = "One purchase, lasting access", ["云同步可用"] = "Cloud sync available", ["新内容上传已暂停"] = "New uploads paused", ["管理账单与订阅"] = "Manage billing & subscription", ["推荐"] = "Recommended",
        ["三档套餐功能一致，含 10 GB 加密云存储。"] = "All plans include the same features and 10 GB encrypted storage.", ["美元计价，适用税费在付款时显示。订阅将自动续费，可在账单管理中取消。"] = "Prices in USD. Taxes appear at checkout. Subscriptions renew automatically; cancel in billing settings.",
        ["前往 Stripe 付款"] = "Continue to Stripe", ["支付尚未开放"] = "Payments are not available yet",
        ["当前环境未配置 Stripe 商户密钥和价格。付款按钮会显示配置提示，不会产生测试以外的虚假订单。"] = "Stripe keys and prices are not configured in this environment. Checkout will report this instead of creating a fake order.",
        ["付款记录"] = "Payment history", ["正在载入付款记录…"] = "Loading payment history…", ["还没有付款记录"] = "No payments yet", ["免费试用无需付费。完成购买后，在这里查看账单。"] = "Your trial is free. Purchases and invoices will appear here.",
        ["日期"] = "Date", ["金额"] = "Amount", ["账单"] = "Invoice", ["已付款"] = "Paid", ["待付款"] = "Pending payment", ["草稿"] = "Draft", ["已作废"] = "Void", ["未能收款"] = "Uncollectible", ["未付款"] = "Unpaid",
        ["已全额退款"] = "Fully refunded", ["已部分退款"] = "Partially refunded", ["付款争议中"] = "Payment disputed", ["查看"] = "View", ["每一台，都有来处。"] = "Know every device.", ["查看已登记的客户端和账户操作记录。"] = "Review registered apps and account activity.",
        ["设备名称已加密，网页只显示设备编号。移除设备需要在已解锁的客户端中完成。"] = "Device names are encrypted; the website displays device IDs only. Remove devices from an unlocked app.", ["已登记客户端"] = "Registered apps", ["正在载入…"] = "Loading…",
        ["第一台设备，等你连接"] = "Your first device is waiting", ["客户端登录并解锁保险库后，会自动出现在这里。"] = "Log in and unlock your vault in an app to register it here.", ["登记于"] = "Registered", ["· 最近登记"] = "· Last registered", ["已移除"] = "Removed",
        ["最近操作"] = "Recent activity", ["最多显示 100 条"] = "Up to 100 entries", ["网页账户登录"] = "Website login", ["客户端设备登记"] = "App device registered", ["客户端设备移除"] = "App device removed", ["账户操作"] = "Account activity",
        ["资料已保存。"] = "Profile saved.", ["你的账户，你来掌控。"] = "Your account, your control.", ["邮箱验证身份，独立口令保护内容。两者各司其职。"] = "Email verifies identity. Your separate passphrase protects content.", ["个人资料"] = "Profile",
        ["显示名称"] = "Display name", ["怎么称呼你？"] = "What should we call you?", ["已验证邮箱"] = "Verified email", ["账户以验证后的邮箱为唯一身份。当前版本暂不支持修改。"] = "Your verified email identifies your account. Email changes are not supported yet.",
        ["保存资料"] = "Save profile", ["内容密钥不会出现在网页里"] = "Content keys never enter this website",
        ["网页不提供解锁口令的重置或恢复功能。请在客户端保管好恢复密钥；仅凭邮箱验证码无法恢复被加密的内容。"] = "The website cannot reset or recover your vault passphrase. Keep your recovery key safe in the app; email verification alone cannot restore encrypted content.",
        ["阅读安全机制"] = "Read the security design", ["网页登录会话"] = "Web sessions", ["7 天后自动到期"] = "Expire automatically after 7 days", ["当前浏览器"] = "This browser", ["其他浏览器"] = "Other browser", ["· 到期"] = "· Expires",
        ["当前会话"] = "Current session", ["退出此会话"] = "Log out this session", ["返回首页"] = "Back to home", ["每一次复制，"] = "Everything you copy,", ["都能"] = "ready to", ["接着用。"] = "use again.",
        ["把文字、图片和文件，变成随手可取的记忆。"] = "Keep text, images and files within easy reach.", ["在不同设备间继续工作，让灵感不再丢在上一次复制里。"] = "Continue across devices without losing the idea you copied last.",
        ["免费试用 3 天"] = "Try free for 3 days", ["看看套餐"] = "Explore plans", ["本机历史独立保存"] = "Local history stays local", ["云端仅存密文"] = "Only ciphertext in the cloud", ["为你的每一块屏幕而设计"] = "Made for every screen you use",
        ["查看开发进度"] = "View development status", ["少一次重来，"] = "Less starting over.", ["多一点流畅。"] = "More flow.", ["从“刚才复制的是什么”，"] = "From “what did I just copy?”", ["到“找到了，继续”。"] = "to “found it, carry on.”",
        ["今天的灵感"] = "Today's idea", ["现在"] = "Now", ["昨天的参考"] = "Yesterday's reference", ["上周的设计"] = "Last week's design", ["上周"] = "Last week", ["复制过的，都有迹可循"] = "Find what you copied",
        ["文字、链接、图片和文件，保存在可搜索的本机历史里。按类型筛选，用关键词找回。"] = "Keep text, links, images and files in searchable local history. Filter by type or search by keyword.", ["换一台设备，接着做"] = "Switch devices. Keep going.",
        ["服务器，也读不懂"] = "Unreadable to the server", ["同步的是内容。"] = "Your content moves.", ["留下的是控制权。"] = "Your control stays.", ["登录账户，不等于任何人就能读到你的剪贴板。"] = "Logging in does not give anyone access to your clipboard.",
        ["了解我们的安全设计"] = "Explore our security design", ["轻松开始，"] = "Start simply.", ["按你的节奏选择。"] = "Choose your own pace.", ["先体验 3 天云端同步，无需绑卡。"] = "Try cloud sync for 3 days, with no card required.",
        ["试用后，本机历史仍然属于你。"] = "After the trial, your local history stays yours.", ["年度订阅"] = "Yearly subscription", ["/ 年"] = "/ year", ["文字、图片、文件同步 · 10 GB 加密云存储"] = "Text, image & file sync · 10 GB encrypted storage",
        ["查看全部套餐"] = "View all plans", ["另有 $3.99 / 月与 $99.99 终身买断"] = "Also $3.99 / month or $99.99 lifetime", ["把记住的事，"] = "Leave the remembering", ["交给 Clipper。"] = "to Clipper.", ["开始 3 天免费试用"] = "Start your 3-day free trial",
        ["一封邮件，开启你的工作流。"] = "One email. A smoother workflow.", ["好用的工具，"] = "A useful tool.", ["简单的价格。"] = "Simple pricing.",
        ["先免费体验 3 天，无需信用卡。所有套餐使用同一套加密同步功能。"] = "Try free for 3 days, no card required. Every plan includes the same encrypted sync features.", ["套餐"] = "plan", ["免费开始，再决定"] = "Start free, decide later",
        ["文字、图片和文件的本机历史"] = "Local history for text, images and files", ["关键词搜索、类型筛选和收藏"] = "Keyword search, type filters and favorites", ["个人账户跨设备加密同步"] = "Encrypted sync across your personal devices",
        ["10 GB 加密云存储"] = "10 GB encrypted cloud storage", ["网页设备与账单管理"] = "Web account and billing management",
        ["以美元计价，适用税费将在付款时显示。订阅在每个周期自动续费，取消后可用至已付周期结束。买断不包含未来独立推出的其他产品。客户端目前处于开发阶段，"] = "Prices in USD; applicable taxes appear at checkout. Subscriptions renew automatically and remain active until the paid period ends after cancellation. Lifetime access excludes future separate products. Apps are in development;",
        ["查看平台状态"] = "view platform status", ["你可能想知道"] = "Good questions", ["试用会自动扣费吗？"] = "Will the trial charge me automatically?",
        ["不会。3 天试用无需信用卡，到期后由你决定是否购买。"] = "No. The 3-day trial needs no credit card. You choose whether to buy when it ends.", ["免费试用结束后，历史会消失吗？"] = "Will my history disappear after the trial?",
        ["本机功能和已有历史仍可使用。云端新内容上传会暂停，已同步内容仍可在授权客户端取回。"] = "Local features and history remain available. New cloud uploads pause, while authorized apps can still retrieve previously synced content.",
        ["只用邮箱登录，就能解密吗？"] = "Can email login alone decrypt my content?", ["已有订阅，可以买断吗？"] = "Can I buy lifetime access while subscribed?",
        ["请先在账单管理中取消订阅，并等当前付费周期结束，避免重复付费。"] = "Cancel your subscription in billing first and wait until the paid period ends to avoid overlapping payments.", ["你的内容，"] = "Your content.", ["只有你能打开。"] = "Only you can unlock it.",
        ["Clipper 的设计目标，是让服务端无法直接读取剪贴板正文和附件。"] = "Clipper is designed to keep clipboard content and attachments unreadable to the server.", ["你的设备"] = "Your device", ["本机加密"] = "Encrypt locally", ["云端服务"] = "Cloud service",
        ["存储与传输密文"] = "Store and transfer ciphertext", ["你的其他设备"] = "Your other devices", ["本机解密"] = "Decrypt locally", ["账户登录与内容解锁分开"] = "Separate account login from vault unlocking", ["上传之前完成加密"] = "Encrypt before uploading",
        ["剪贴板正文、附件和设备名称在客户端加密，再上传到同步服务和私有 R2 存储。服务端保留必要的账户、设备编号、文件大小、同步时间及账单元数据。"] = "Clipboard content, attachments and device names are encrypted on the client, then uploaded to the sync service and private R2 storage. The server retains necessary account, device ID, size, sync time and billing metadata.",
        ["安全边界需要说清楚"] = "Clear security boundaries",
        ["端到端加密不能防止已被入侵的终端、恶意客户端更新、他人使用已解锁设备或恢复密钥泄露。当前实现尚未经过独立安全审计，请勿将开发版本视为绝对安全的保险箱。"] = "End-to-end encryption cannot protect a compromised device, malicious client update, an unlocked device used by another person, or a leaked recovery key. This implementation has not undergone an independent security audit. Development builds are not an absolute-security vault.",
        ["你保管恢复密钥"] = "You keep the recovery key",
        ["服务端没有明文内容密钥，因此不能只凭邮箱验证码替你恢复数据。请将恢复密钥保存在可信的独立位置。设备移除会停止后续服务器访问，不能抹除已经下载到该设备的数据。"] = "Without plaintext content keys, the server cannot restore your data using only an email code. Keep your recovery key in a trusted separate location. Removing a device blocks future server access but cannot erase content already downloaded.",
        ["账户与支付数据"] = "Account and payment data",
        ["账户服务处理邮箱、会话和最少操作记录；Stripe 处理支付信息。银行卡详情不进入 Clipper 数据库。这里是开发版本的数据说明，上线前还需补充正式运营主体、隐私政策和服务条款。"] = "The account service handles email, sessions and minimal activity records. Stripe handles payments; card details never enter Clipper's database. This development notice needs formal operator details, privacy policy and terms before launch.",
        ["下一站，"] = "Next stop:", ["你的每台设备。"] = "every device you use.", ["Clipper 客户端仍在开发。这里显示当前的真实进度。"] = "Clipper apps are still in development. These are their current platform statuses.", ["本地开发版"] = "Local development build",
        ["已完成本地调试构建，尚未提供签名与公证的公开安装包。"] = "A local debug build is available; no signed and notarized public installer yet.", ["源码开发中"] = "Source in development",
        ["已准备跨平台代码，尚未在 Windows 主机验证构建与安装。"] = "Cross-platform code is prepared; build and installation on Windows hardware are not yet verified.", ["开发构建"] = "Development build",
        ["已完成未签名构建，尚未通过 TestFlight 或 App Store 分发。"] = "An unsigned build is prepared; not distributed through TestFlight or the App Store yet.",
        ["已准备 Android 适配，公开 APK 与商店版本尚未发布。"] = "Android support is prepared; a public APK and store release are not available yet.", ["公开下载尚未开放"] = "Public downloads are not available yet",
        ["手机系统限制后台读取剪贴板。移动端将以打开应用、主动粘贴或系统分享等允许的方式导入内容。"] = "Mobile systems restrict background clipboard access. Mobile apps import content through opening the app, explicit paste or system sharing where permitted.",
        ["前往账户中心"] = "Go to account", ["一些值得留下的灵感"] = "An idea worth keeping", ["好的工具，让注意力回到真正重要的事情。"] = "Good tools bring your attention back to what matters.", ["备忘录"] = "Notes",
        ["下次旅行，去看山。"] = "Next trip: the mountains.", ["浏览器"] = "Browser", ["设计，让日常更轻盈"] = "Design makes everyday life lighter", ["产品设计稿.pdf"] = "Product design.pdf", ["PDF 文档 · 工作资料"] = "PDF document · Work",
        ["我的剪贴板"] = "My clipboard", ["交互演示"] = "Interactive demo", ["搜索演示内容"] = "Search demo content", ["找回刚才的灵感…"] = "Find your latest idea…", ["预览"] = "Preview", ["刚刚"] = "Just now",
        ["演示内容中没有找到结果"] = "No results in the demo content", ["清除筛选"] = "Clear filters", ["已在客户端加密"] = "Encrypted on your device", ["点选卡片预览 · 示例内容"] = "Select a card to preview · Sample content", ["随时找回"] = "Find it again",
        ["内容属于你。始终如此。"] = "Your content. Always yours.", ["上传之前，先在你的设备加密。"] = "Encrypted on your device before upload.", ["关闭预览"] = "Close preview", ["示例预览"] = "Sample preview",
        ["这是首页的交互演示。真实剪贴板由客户端在本机管理，网页账户中心不会读取其中的内容。"] = "This is a homepage demo. The apps manage your real clipboard locally; the web account never reads its contents.", ["了解了"] = "Got it",
        ["月度"] = "Monthly", ["/ 月"] = "/ month", ["保持灵活，随时调整。"] = "Stay flexible.", ["每月自动续费，可随时取消。"] = "Renews monthly. Cancel anytime.", ["年度"] = "Yearly", ["给每天的工作，一个好习惯。"] = "A good habit for your daily work.",
        ["每年自动续费，约 $2.50 / 月。"] = "Renews yearly, about $2.50 / month.", ["终身"] = "Lifetime", ["一次付费"] = "one payment", ["一次拥有，长期使用。"] = "Pay once. Keep using it.",
        ["当前产品的个人买断授权，无自动续费。"] = "Personal lifetime license for this product. No automatic renewal.", ["请先登录账户。"] = "Please log in first.",
        ["验证码不正确、已使用或已过期，请重新获取。"] = "The code is incorrect, already used or expired. Request another code.", ["发送太频繁，请等待 60 秒后再试。"] = "Too many requests. Wait 60 seconds and try again.",
        ["请填写有效的邮箱地址。"] = "Enter a valid email address.", ["邮件服务尚未配置，暂时无法发送验证码。"] = "Email delivery is not configured yet.", ["邮件发送失败，请稍后再试。"] = "Email delivery failed. Try again later.",
        ["Stripe 尚未配置，暂时不能购买。"] = "Stripe is not configured. Purchases are unavailable.", ["价格配置需要校对，暂时不能购买。"] = "Price settings need verification. Purchases are unavailable.",
        ["支付服务暂时不可用，请稍后再试。"] = "The payment service is temporarily unavailable. Try again later.", ["你已有有效套餐，请通过账单管理查看或取消订阅。"] = "You already have an active plan. View or cancel it in billing.",
        ["已有一个待付款订单，请继续原套餐付款，或等订单失效后切换。"] = "You have a pending checkout. Complete it or wait for it to expire before switching plans.", ["账单正在更新，请稍后重试。"] = "Billing is updating. Try again shortly.",
        ["还没有 Stripe 账单账户。"] = "No Stripe billing account yet.", ["登录状态已更新，请刷新页面后重试。"] = "Your session changed. Refresh and try again.",
        ["请求来源未通过验证，请从本站重新操作。"] = "The request origin was not accepted. Return to this website and try again.", ["该订单不属于当前账户。"] = "This order does not belong to your account.",
        ["试用已结束，请选择套餐继续云端同步。"] = "Your trial has ended. Choose a plan to continue cloud sync.", ["操作暂时没有完成，请重试。"] = "The action could not be completed. Try again.",
        ["无法连接服务，请检查网络后重试。"] = "Cannot connect. Check your network and try again.", ["长期有效"] = "No expiry", ["试用已结束"] = "Trial ended", ["月度订阅"] = "Monthly subscription", ["终身买断"] = "Lifetime access",
        ["Clipper — 加密剪贴板历史与跨设备同步"] = "Clipper — Encrypted clipboard history across your devices",
        ["用 Clipper 保存、搜索和整理复制过的文字、链接、图片与文件。客户端加密后同步到你的设备，3 天免绑卡试用。"] = "Save, search and organize copied text, links, images and files with Clipper. Encrypted sync across your devices. Try free for 3 days, no card required.",
        ["价格与套餐 — Clipper 加密剪贴板"] = "Plans & pricing — Clipper encrypted clipboard",
        ["Clipper 个人套餐：$3.99/月、$29.99/年或 $99.99 终身买断。先免费试用 3 天，无需信用卡，含 10 GB 加密云存储。"] = "Clipper personal plans: $3.99 monthly, $29.99 yearly or $99.99 lifetime. Start a 3-day free trial, no card required. Includes 10 GB encrypted storage.",
        ["隐私与加密设计 — Clipper"] = "Privacy & encryption — Clipper",
        ["了解 Clipper 如何将邮箱账户认证与内容解锁分离，在客户端加密剪贴板和附件，以及恢复密钥、安全边界与服务端元数据。"] = "Learn how Clipper separates email authentication from vault unlocking, encrypts clipboard content on device, and handles recovery keys and server metadata.",
        ["客户端与平台进度 — Clipper"] = "Apps & platform status — Clipper",
        ["查看 Clipper 在 macOS、Windows、iPhone、iPad 和 Android 上的开发进度与真实下载状态，以及移动端剪贴板限制。"] = "See current Clipper development and download status for macOS, Windows, iPhone, iPad and Android.",
        ["安全管理 Clipper 个人账户、加密同步服务和订阅账单。"] = "Manage your Clipper account, membership and billing securely.",
        ["登录和账户中心需要 JavaScript 才能安全连接账户服务。请启用 JavaScript 后刷新。"] = "Enable JavaScript to securely connect to login and account services.",
        ["页面未找到 — Clipper"] = "Page not found — Clipper", ["当前页面不存在，请返回 Clipper 首页继续访问。"] = "This page does not exist. Return to the Clipper homepage.", ["这一页，暂时没有内容。"] = "This page could not be found.",
        ["账户中心 — Clipper"] = "Account — Clipper", ["登录 — Clipper"] = "Log in — Clipper", ["创建账户 — Clipper"] = "Create account — Clipper", ["套餐与账单 — Clipper"] = "Plan & billing — Clipper",
        ["设备与记录 — Clipper"] = "Devices & activity — Clipper", ["账户安全 — Clipper"] = "Account security — Clipper", ["免费预览"] = "Free preview", ["开始免费预览"] = "Start free preview",
        ["输入邮箱，创建你的 Clipper 账户。"] = "Enter your email to create your Clipper account.", ["会员功能稍后开放。"] = "Membership is coming later.", ["当前账户可使用预览访问，无需付款。"] = "Your account has preview access. No payment required.",
        ["10 GB 加密云存储，已授权设备之间同步。"] = "10 GB of encrypted cloud storage, synced between authorized devices.",
        ["月付与年付方案已预留。支付开放后，你可以在这里管理会员。"] = "Monthly and yearly plans are reserved. Membership management will appear here when payments open.",
        ["注册账户，体验加密云端同步。"] = "Create an account to explore encrypted cloud sync.", ["当前开放预览，无需绑卡。"] = "Preview access is open. No card required.", ["月付 $3.99 · 付费方案稍后开放"] = "Monthly $3.99 · Payments coming later",
        ["当前开放免费预览，会员支付稍后开放。以下为计划价格。"] = "Free preview is open. Payments are coming later. These are planned prices.",
        ["会员支付尚未开放，当前不会扣费。客户端目前处于开发阶段，"] = "Payments are not open and there are no charges. Clients are in development;", ["当前预览无需信用卡，不会自动扣费。"] = "Preview requires no card and has no automatic charges.",
        ["什么时候可以开通会员？"] = "When can I subscribe?", ["支付开放后会在账户中展示月付和年付方案，由你主动选择。"] = "When payments open, you can choose a monthly or yearly plan in your account.",
        ["两档套餐功能一致，含 10 GB 加密云存储。"] = "Both plans include the same features and 10 GB of encrypted storage.",
        ["Clipper 当前开放免费预览，会员支付稍后开放。计划月付 $3.99、年付 $29.99，含 10 GB 加密云存储。"] = "Clipper offers free preview access. Payments are coming later, with planned pricing of $3.99 monthly or $29.99 yearly and 10 GB of encrypted storage.",
        ["已更新所有设备的会员状态。"] = "Membership status refreshed across your account.", ["会员状态暂不可用"] = "Membership temporarily unavailable", ["请刷新会员状态"] = "Refresh membership status", ["在 App Store 管理订阅"] = "Manage in the App Store",
        ["此账户已通过 App Store 订阅，在网页及其他已登录设备同样有效。请勿重复购买。"] = "Your App Store subscription also works on the web and your other signed-in devices. No second subscription is needed.",
        ["暂时无法验证会员。新内容上传已暂停，本机和已授权历史仍可读取。请稍后刷新。"] = "Membership cannot be verified right now. New uploads are paused; local content and authorized history remain available. Refresh later.",
        ["订阅暂未开放，完成支付设置后即可购买。"] = "Subscriptions are not available yet. You can purchase once payment setup is complete.", ["会员验证暂时不可用，请稍后刷新。"] = "Membership verification is temporarily unavailable. Please refresh later.",
        ["付款已记录，会员同步中，请稍后刷新。"] = "Your payment has been recorded. Membership is syncing; please refresh shortly.", ["测试支付模式：仅使用测试卡，不会产生真实扣款。"] = "Test payment mode: use test cards only. No real charges will be made.",
        ["开始3 天免费试用"] = "Start your 3-day free trial", ["试用 3 天，无需绑卡。"] = "Try for 3 days. No card required.", ["月付 $3.99 · 随时取消续费"] = "Monthly $3.99 · Cancel renewal anytime",
        ["3 天免费试用，之后由你主动选择月付或年付。"] = "Try for 3 days, then choose monthly or yearly when you are ready.",
        ["美元为参考价格，实际币种和税费在付款时显示。客户端目前处于开发阶段，"] = "USD reference prices; local currency and taxes are shown at checkout. The apps are currently in development; ",
        ["3 天试用无需信用卡，不会自动扣费。"] = "The 3-day trial needs no card and never charges automatically.", ["如何管理订阅？"] = "How do I manage my subscription?",
        ["网页购买在会员页管理；App Store 购买在 Apple 账户管理。一个 Clipper 账户的会员在不同设备共享。"] = "Manage web purchases on the billing page and App Store purchases in your Apple account. Membership follows the same Clipper account across devices.",
        ["Clipper 提供 3 天免费试用，月付 $3.99、年付 $29.99，含 10 GB 加密云存储。"] = "Clipper offers a 3-day free trial, $3.99 monthly or $29.99 yearly, and 10 GB of encrypted cloud storage.",
        ["同一个邮箱登录，由已有设备授权或导入恢复文件。联网后同步已加密的历史与附件。"] = "Sign in with the same email, then approve from an existing device or import a recovery file. Encrypted history and attachments sync when connected.",
        ["内容和附件上传前在设备加密。网页经已有设备授权后，可在当前会话中解密并只读查看内容。"] = "Content and attachments are encrypted before upload. After approval from an existing device, the website can decrypt and display content read-only for the current session.",
        ["邮箱负责确认“你是谁”。已授权设备保存的密钥负责打开“你的内容”。"] = "Email verifies your identity. Keys stored on authorized devices unlock your content.",
        ["不能。新设备需要已有设备授权或导入恢复文件；网页需要已有设备批准临时访问，才能解密查看。"] = "No. New devices need approval from an existing device or a recovery file. The website needs temporary access approved by an existing device before it can decrypt content.",
        ["邮箱验证码确认账户身份。首次使用的原生设备自动生成密钥并安全保存；新设备通过已有设备授权或恢复文件获得访问。网页只在授权会话中将内容密钥保存在内存里。"] = "Email verification confirms your identity. The first native device generates and securely stores keys. New devices gain access through an existing device or a recovery file. The website keeps content keys only in memory during an approved session.",
        ["30 天有效，使用时自动续期"] = "Valid for 30 days; renews as you use it", ["设置 / 重置账户密码"] = "Set / reset account password",
        ["验证邮箱后设置或重置密码。设置后，其他设备需要重新登录一次。"] = "Verify your email to set or reset a password. Your other devices will need to sign in again.", ["返回账户安全"] = "Back to account security", ["云端保存，本机缓存"] = "Cloud history, local cache",
        ["登录后，文字、链接、图片和文件加密同步到云端。本机缓存快速加载，按类型筛选，用关键词找回。"] = "After sign-in, text, links, images and files sync to encrypted cloud storage. Local caches load quickly; filter by type or search by keyword.",
        ["文字、图片和文件的云端历史"] = "Cloud history for text, images and files", ["已同步的历史，依然可取回。"] = "Your synced history remains accessible.",
        ["这里管理账户与云端历史，客户端缓存让内容快速加载。"] = "Manage your account and cloud history here. Client caches keep loading fast.",
        ["新内容上传会暂停，已同步的云端历史及缓存仍可在授权客户端查看。"] = "New uploads pause. Authorized clients can still access previously synced cloud history and its cache.",
        ["暂时无法验证会员。新内容上传已暂停，已同步的历史及缓存仍可读取。请稍后刷新。"] = "Membership is temporarily unavailable. New uploads are paused; previously synced history and its cache remain readable. Please refresh later.",
        ["\n仅当请求设备显示相同指纹时授权。"] = "\nApprove only if the requesting device shows the same fingerprint.", ["%d 条待上传"] = "%d pending uploads", ["30 天"] = "30 days", ["7 天"] = "7 days", ["90 天"] = "90 days",
        ["Clipper 设置"] = "Clipper Settings", ["Clipper 预览"] = "Clipper Preview", ["Go 核心响应序号不匹配"] = "Go service response ID mismatch", ["Go 核心响应过大"] = "Go service response is too large", ["Go 核心已退出"] = "Go service has exited",
        ["{0} · 待同步 {1}"] = "{0} · Pending uploads: {1}", ["{0} 天"] = "{0} days", ["{0} 条"] = "{0} items", ["{0} 条待上传"] = "{0} pending uploads", ["·  {0} 条记录"] = "·  {0} items",
        ["← → 选择   空格预览   ↩ 复制   esc 收起"] = "← → Select   Space Preview   ↩ Copy   esc Close", ["⇧⌘V 已被其他应用占用。你仍可点击菜单栏图标打开 Clipper。"] = "⇧⌘V is used by another app. You can still open Clipper from the menu bar.",
        ["一次最多分享 20 项"] = "Share up to 20 items at a time", ["不允许修改此设置：%s"] = "This setting cannot be changed: %s", ["不支持的设备类型"] = "Unsupported device type", ["不记录这些应用"] = "Exclude these apps", ["云同步："] = "Cloud sync: ",
        ["云同步：%s (%d)"] = "Cloud sync: %s (%d)", ["云端资料库身份发生变化，请重新登录并授权"] = "The cloud library identity has changed. Sign in and authorize this device again.", ["代码"] = "Code", ["会员"] = "Membership",
        ["会话账户信息与本机不一致，请重新登录"] = "The session account does not match this device. Sign in again.", ["你的剪贴板已安全锁定"] = "Your clipboard history is securely locked", ["使用习惯"] = "Preferences", ["使用密码登录"] = "Sign in with password",
        ["使用已有设备授权，或导入此账户的恢复文件。旧设备上的其他资料库会保留，不会被覆盖。"] = "Approve from an existing device or import this account's recovery file. Other libraries on this device are preserved and will not be overwritten.",
        ["使用时载入"] = "Load when needed", ["保存{0}天保留期限？"] = "Save a {0}-day retention period?", ["保存你的恢复密钥"] = "Save your recovery key", ["保存保留期限"] = "Save retention period", ["保存排除规则"] = "Save exclusions", ["保持展开"] = "Keep open",
        ["保留历史"] = "Keep history", ["保留历史及待上传内容，不会移除已导出到其他位置的副本。"] = "History and pending uploads are preserved. Copies exported elsewhere will not be removed.", ["修改邮箱或重新获取"] = "Change email or request another code",
        ["全部类型"] = "All types", ["关闭设置不会退出菜单栏应用。"] = "Closing settings keeps Clipper running in the menu bar.", ["内容"] = "Content", ["分享图片"] = "Shared image", ["分享图片.png"] = "Shared image.png",
        ["分享队列已满，请先解锁并完成导入"] = "The share queue is full. Unlock Clipper and finish importing first.", ["分组名称（留空移除）"] = "Group name (leave blank to remove)", ["创建分组"] = "Create group", ["删除…"] = "Delete…",
        ["删除会同步到已连接的设备，系统剪贴板中的当前内容会保留。"] = "Deletion syncs to connected devices. The current system clipboard content is preserved.", ["删除会同步至其他设备。"] = "Deletion syncs to your other devices.", ["删除这条记录？"] = "Delete this item?",
        ["刷新设备列表"] = "Refresh devices", ["剪切"] = "Cut",
        ["历史同步完成表示本机操作已上传并拉取历史。附件在使用时下载；其他设备是否接收取决于其运行状态。"] = "A completed sync means local changes were uploaded and history was downloaded. Attachments download when needed. Delivery to other devices depends on whether they are running.",
        ["历史已保存到云端；附件按需缓存"] = "History saved to the cloud; attachments cached on demand", ["原生 macOS 客户端"] = "Native macOS client", ["原资料库口令"] = "Original library passphrase",
        ["原资料库口令（旧版凭据缺失时）"] = "Original library passphrase (if the previous device credential is missing)", ["取消保持展开"] = "Stop keeping open", ["取消撤销"] = "Cancel revocation", ["取消浏览器授权 "] = "Cancel browser access ", ["取消请求"] = "Cancel request",
        ["只清理本机已不被历史和待上传队列引用的附件，保留历史。导出到其他位置的副本由你管理。"] = "Remove only local attachments no longer referenced by history or pending uploads. History is preserved. Manage copies exported elsewhere separately.",
        ["可从卡片菜单导出附件"] = "Export attachments from the item menu", ["同时记录复制的文件和文件夹"] = "Also capture copied files and folders", ["同步"] = "Sync",
        ["同步失败，待上传内容已暂存，将自动重试"] = "Sync failed. Pending uploads are safely queued and will retry automatically.", ["启用采集"] = "Enable capture", ["唤出面板：⇧⌘V"] = "Show panel: ⇧⌘V", ["在已授权设备输入："] = "Enter on an authorized device:",
        ["在此设备保持登录，下次打开接着用。"] = "Stay signed in on this device and pick up where you left off.", ["复制后自动粘贴"] = "Paste automatically after copying", ["失效"] = "Expired", ["失败"] = "Failed",
        ["安全保持登录，下次打开接着用。"] = "Stay securely signed in and pick up where you left off.", ["完整性"] = "Integrity", ["密钥"] = "Key", ["导入上限 20 MiB"] = "Import limit: 20 MiB", ["导入文件"] = "Import file", ["导入文件…"] = "Import file…",
        ["导入文件夹"] = "Import folder", ["导入文件夹…"] = "Import folder…", ["导出"] = "Export", ["导出…"] = "Export…", ["尝试过于频繁，请稍后重试"] = "Too many attempts. Please try again later.",
        ["已保存的加密资料库会保留。重新打开服务后，请再次解锁。"] = "Your encrypted library is preserved. Unlock it after restarting the service.", ["已加入云端上传队列"] = "Added to the cloud upload queue",
        ["已在请求设备核对相同指纹"] = "I checked the matching fingerprint on the requesting device", ["已复制"] = "Copied", ["已复制 · 按 ⌘V 粘贴"] = "Copied · Press ⌘V to paste", ["已复制，请切换到目标 App 后按 ⌘V"] = "Copied. Switch to the destination app and press ⌘V.",
        ["已复制，请按 ⌘V 粘贴（尚未授予辅助功能权限）"] = "Copied. Press ⌘V to paste (Accessibility permission has not been granted).", ["已导出"] = "Exported", ["已拉取远端历史；%d 条上传待重试：%w"] = "Cloud history downloaded; %d uploads will retry: %w",
        ["已授权设备"] = "Authorized devices", ["已清理{0}个无引用附件"] = "Removed {0} unreferenced attachments", ["已锁定"] = "Locked", ["开启采集后复制一段文字，或从这里添加内容。"] = "Enable capture and copy some text, or add content here.",
        ["开始使用"] = "Get started", ["待上传"] = "Pending uploads", ["待同步：{0}"] = "Pending uploads: {0}", ["忘记密码"] = "Forgot password", ["忽略来源（每行一个程序名）"] = "Excluded sources (one app name per line)",
        ["恢复文件不属于当前账户资料库"] = "This recovery file does not belong to the current account library.", ["恢复文件与本机资料库不匹配"] = "This recovery file does not match the local library.",
        ["恢复文件可解锁资料库，请保存到安全位置。"] = "Recovery files unlock your library. Store them securely.", ["恢复文件过大"] = "Recovery file is too large", ["或使用邮箱验证码登录"] = "Or sign in with an email code",
        ["所有可信设备不可用时，请使用恢复文件恢复资料库。请保存到安全位置。"] = "If no trusted device is available, restore your library with a recovery file. Keep it somewhere secure.", ["打开 Clipper"] = "Open Clipper",
        ["找不到资料库服务，请重新构建应用。"] = "The library service was not found. Rebuild the app.", ["指纹一致，授权"] = "Fingerprints match — authorize", ["授权与恢复"] = "Authorization & recovery",
        ["授权材料与账户资料库不匹配"] = "Authorization credentials do not match the account library.", ["授权码已过期，请重新登录生成"] = "The authorization code expired. Sign in again to generate another.",
        ["授权请求不属于当前资料库"] = "This authorization request does not belong to the current library.", ["授权请求已失效"] = "This authorization request is no longer valid.", ["搜索你的剪贴板"] = "Search your clipboard", ["搜索历史"] = "Search history", ["撤销…"] = "Revoke…",
        ["撤销将阻止设备后续访问，已解密内容无法远程抹除。"] = "Revoking prevents future access. Content already decrypted cannot be erased remotely.", ["撤销设备"] = "Revoke device", ["撤销设备授权？"] = "Revoke this device's access?",
        ["操作仍未响应。请检查连接后重试。"] = "The operation is still not responding. Check your connection and try again.",
        ["收藏会保留；未收藏的过期内容将删除并同步至其他设备，无法在 App 内撤销。"] = "Favorites are kept. Expired items that are not favorites will be deleted across devices. This cannot be undone in the app.",
        ["断开账户连接"] = "Disconnect account", ["无法保存恢复后的设备安全凭据"] = "Could not save the recovered device credential", ["无法保存恢复文件"] = "Could not save the recovery file", ["无法保存设备安全凭据"] = "Could not save the device credential",
        ["无法写入系统剪贴板。"] = "Could not write to the system clipboard.", ["无法启动 Go 核心"] = "Could not start the Go service", ["无法确认资料库状态，请重试检查。"] = "Could not confirm library status. Please check again.", ["无法读取恢复文件"] = "Could not read the recovery file",
        ["暂停采集"] = "Pause capture", ["暂时无法打开资料库"] = "The library is temporarily unavailable", ["最近复制"] = "Recently copied", ["服务"] = "Service", ["服务地址 https://…"] = "Server URL https://…", ["未连接"] = "Not connected",
        ["本地开发验证码已填入。"] = "Local development code filled in.", ["本机与账户资料库不同，请先备份本机内容"] = "The local and account libraries differ. Back up local content first.",
        ["本机加密保存，在你的设备间接续。\n与 iPhone、iPad 连接同一资料库。"] = "Encrypted on this device, ready across your devices.\nConnect to the same library on iPhone and iPad.", ["本机加密资料库会保留，连接后才能继续同步。"] = "Your encrypted cache is preserved. Reconnect to resume syncing.",
        ["本机历史先同步；附件在打开、复制图片或导出时下载。与 iPhone、iPad 使用相同规则。"] = "History syncs first. Attachments download when opened, copied or exported, just as on iPhone and iPad.", ["本机安全密钥无效"] = "Invalid device security key",
        ["本机开发服务验证码：{0}"] = "Local development code: {0}", ["本机设置"] = "Device settings", ["查看你的邮箱"] = "Check your email", ["核对请求设备指纹"] = "Check the requesting device's fingerprint", ["检查请求"] = "Check request",
        ["检查辅助功能授权"] = "Check Accessibility permission", ["欢迎使用 Clipper"] = "Welcome to Clipper", ["正在打开资料库…"] = "Opening library…", ["正在确认这台 Mac 上已有的加密资料库，请稍候。"] = "Checking the encrypted library on this Mac. Please wait.",
        ["正在连接云端历史"] = "Connecting to cloud history", ["此文件没有可用的预览程序"] = "No preview app is available for this file.", ["此格式请使用导出 / 分享"] = "Export or share this format instead.",
        ["此格式请先导出，再选择打开方式"] = "Export this format first, then choose an app to open it.", ["此账户的缓存无法解锁，请使用原设备凭据或恢复文件"] = "This account's cache could not be unlocked. Use the original device credential or a recovery file.",
        ["每行一个来源 App 的 Bundle ID，例如 com.apple.keychainaccess"] = "One source app Bundle ID per line, for example com.apple.keychainaccess", ["没有可显示的设备"] = "No devices to display", ["没有已保存的设备凭据"] = "No saved device credential",
        ["没有已保存的设备凭据，请使用原口令或恢复文件"] = "No saved device credential. Use the original passphrase or a recovery file.", ["没有找到匹配记录"] = "No matching items", ["添加"] = "Add", ["添加文字"] = "Add text", ["添加文字…"] = "Add text…",
        ["清理本机无引用附件…"] = "Clean up unreferenced cached attachments…", ["用下方邮箱验证码设置 / 重置密码"] = "Use an email code below to set or reset your password.", ["留住每一次灵感"] = "Keep every idea",
        ["留住灵感，在你的设备间继续。"] = "Keep an idea. Continue on your other devices.", ["留空可移出当前分组"] = "Leave blank to remove from the current group", ["登录 Clipper，让灵感与你随行。"] = "Sign in to Clipper and take your ideas with you.",
        ["登录 Clipper，让灵感在设备间接续。"] = "Sign in to Clipper and continue across devices.", ["登录并同步云端历史，本机仅保留缓存。"] = "Sign in and sync cloud history. This device keeps only a cache.", ["登录并继续"] = "Sign in and continue",
        ["矢量图"] = "Vector image", ["确认密码"] = "Confirm password", ["确认撤销此设备？撤销将阻止后续访问，已解密内容无法远程抹除。"] = "Revoke this device? Future access will be blocked. Content already decrypted cannot be erased remotely.",
        ["确认撤销：已解密内容无法远程抹除"] = "Confirm revocation: decrypted content cannot be erased remotely", ["移到分组…"] = "Move to group…", ["立即同步"] = "Sync now", ["立即同步；附件使用时下载"] = "Sync now; download attachments when needed",
        ["端到端加密"] = "End-to-end encryption", ["端到端加密 · 只属于你"] = "End-to-end encrypted · Only yours", ["端到端加密同步"] = "End-to-end encrypted sync", ["端到端加密资料库"] = "End-to-end encrypted library",
        ["等待云端同步"] = "Waiting for cloud sync", ["等待云端连接"] = "Waiting for cloud connection", ["等待设备授权"] = "Waiting for device authorization", ["筛选分组（留空显示全部）"] = "Filter by group (leave blank for all)", ["类型：{0}"] = "Type: {0}",
        ["粘贴"] = "Paste", ["编辑"] = "Edit", ["缺少云端账户身份"] = "Cloud account identity is missing", ["自动收集剪贴板文字"] = "Capture clipboard text automatically", ["自动清理未收藏内容"] = "Automatically delete expired items that are not favorites",
        ["自动记录剪贴板"] = "Capturing clipboard automatically", ["自动采集已暂停"] = "Automatic capture paused", ["解锁 Clipper"] = "Unlock Clipper", ["解锁后查看记录并继续同步"] = "Unlock to view history and resume syncing",
        ["解锁后每 2 秒检查系统剪贴板。密码管理器标记的隐私内容、应用自己的秘密输入和下列来源不会采集。"] = "Check the system clipboard every 2 seconds while unlocked. Private content marked by password managers, secret fields in this app and the sources below are excluded.",
        ["解锁缓存"] = "Unlock cache", ["解锁资料库"] = "Unlock library", ["让每一次复制，\n都有下文。"] = "Give every copy\na next step.", ["设备 / 浏览器授权码"] = "Device / browser authorization code",
        ["设备安全密钥不可用，请使用恢复文件"] = "Device security key unavailable. Use a recovery file.", ["设置…"] = "Settings…", ["设置后其他设备需要重新登录，已有资料库会保留。"] = "Other devices must sign in again after this change. Existing libraries are preserved.",
        ["设置账户密码（8–128 个字符）"] = "Set account password (8–128 characters)", ["试试其他关键词或分组。"] = "Try another keyword or group.", ["请使用原口令或恢复文件解锁。"] = "Unlock with the original passphrase or a recovery file.",
        ["请先查看并核对新设备校验码"] = "First inspect and verify the new device's code.", ["请先登录并完成云端同步"] = "Sign in and complete cloud sync first.", ["请先登录并生成授权码"] = "Sign in and generate an authorization code first.",
        ["请先登录并连接云端"] = "Sign in and connect to the cloud first.", ["请先解锁本机已有资料库，现有内容不会被覆盖"] = "Unlock the existing local library first. Its content will not be overwritten.", ["请先连接账户"] = "Connect your account first.",
        ["请勿将恢复密钥放进剪贴板历史或发送给他人。"] = "Do not put the recovery key in clipboard history or send it to anyone.", ["请填写验证码和两次一致的 8–128 字符新密码。"] = "Enter the verification code and two matching passwords of 8–128 characters.",
        ["请求无法处理，资料库仍保留"] = "The request could not be processed. Your library is preserved.", ["请求格式不正确"] = "Invalid request format", ["请登录并连接云端"] = "Sign in and connect to the cloud.", ["请登录账户，由云端创建资料库"] = "Sign in to create your cloud library.",
        ["请离线保存恢复密钥"] = "Keep the recovery key securely offline", ["请稍后重新获取验证码。"] = "Please wait before requesting another code.", ["请设置 12–128 个字符的账户密码"] = "Set an account password of 12–128 characters.",
        ["请输入两次一致的 8–128 字符密码。"] = "Enter two matching passwords of 8–128 characters.", ["请输入原资料库口令"] = "Enter the original library passphrase.", ["请输入完整授权码"] = "Enter the full authorization code.", ["请选择 Clipper 恢复文件"] = "Choose a Clipper recovery file.",
        ["读取剪贴板"] = "Read clipboard", ["账号与设备"] = "Account & devices", ["账号登录已保留，请解锁这台设备上的资料库。"] = "You are still signed in. Unlock the library on this device.", ["账户"] = "Account",
        ["账户缓存与云端身份不匹配，原资料库已保留，请使用恢复文件连接云端"] = "The account cache does not match the cloud library. The original library is preserved. Connect using a recovery file.", ["账户缓存索引无效"] = "Invalid account cache index",
        ["账户资料库口令或恢复密钥"] = "Account library passphrase or recovery key", ["资料库服务已停止"] = "Library service stopped", ["资料库服务已停止。请点重试重新打开；已保存的数据会保留。"] = "The library service stopped. Retry to reopen it. Your saved data is preserved.",
        ["资料库服务未运行。"] = "The library service is not running.", ["资料库身份或密钥版本不匹配"] = "Library identity or key version mismatch", ["输入你的密码"] = "Enter your password", ["输入验证码，接着使用你的 Clipper。"] = "Enter the verification code to continue using Clipper.",
        ["还没有内容。添加文字或导入文件开始使用。"] = "No content yet. Add text or import a file to get started.", ["连接 Clipper"] = "Connect Clipper", ["连接已有云端历史"] = "Connect to existing cloud history", ["连接账号…"] = "Connect account…",
        ["退出"] = "Quit", ["退出 Clipper"] = "Quit Clipper", ["通用"] = "General", ["邮箱"] = "Email", ["邮箱已验证，请使用密码设置流程完成首次登录"] = "Email verified. Complete first sign-in by setting a password.",
        ["邮箱或密码不正确；未设置密码时可使用验证码登录"] = "Incorrect email or password. If you have not set a password, sign in with an email code.", ["邮箱验证码"] = "Email verification code", ["配对公钥无效"] = "Invalid pairing public key",
        ["配对响应无效"] = "Invalid pairing response", ["配对随机数无效"] = "Invalid pairing nonce", ["采集"] = "Capture", ["重新发送"] = "Resend", ["重新打开服务"] = "Restart service", ["重试云端同步"] = "Retry cloud sync", ["重试检查"] = "Check again",
        ["锁定"] = "Lock", ["错误"] = "Error", ["附件"] = "Attachments", ["附件请使用导出按钮"] = "Use Export for attachments.", ["附件请通过导出 / 分享发送"] = "Export or share attachments to send them.", ["隐私与存储"] = "Privacy & storage",
        ["隐私与附件"] = "Privacy & attachments", ["预览不可用"] = "Preview unavailable", ["预览未就绪 · 使用时载入"] = "Preview not ready · Load when needed",
        ["首次云端同步完成后即可使用。本机仅保留加密缓存。"] = "Complete initial cloud sync to continue. This device keeps only an encrypted cache.",
        ["首次同步完成后即可使用。历史记录保存在云端，本机仅保留加密缓存。"] = "Complete initial sync to continue. History is stored in the cloud; this device keeps only an encrypted cache.",
        ["首次同步完成后即可使用。本机仅保留加密缓存，网络恢复后自动重试。"] = "Complete initial sync to continue. This device keeps only an encrypted cache and retries when the network is available.",
        ["验证码"] = "Verification code", ["验证码不正确或已过期，请重新获取"] = "The verification code is incorrect or expired. Request another code.", ["验证码已发送，请查看邮箱。"] = "Verification code sent. Check your email.",
        ["验证邮箱，设置一个下次可直接登录的密码。"] = "Verify your email and set a password for future sign-ins.",
        ["默认仅复制，返回原 App 后按 ⌘V。自动粘贴需要系统辅助功能授权。"] = "By default, copy only, then press ⌘V in the original app. Automatic pasting requires Accessibility permission.",
        ["网站未提供简介，打开网页查看详情"] = "No description available. Open the page for details.", ["在默认浏览器中打开"] = "Open in default browser", ["网页暂时无法预览，请在默认浏览器中打开"] = "This page cannot be previewed right now. Open it in your default browser.",
        ["默认自动粘贴到刚才的 App；请在系统设置中允许 Clipper 使用辅助功能。未授权时仍可按 ⌘V 粘贴。"] = "Automatically paste into the previous app by default. Allow Clipper in System Settings > Accessibility. Without permission, press ⌘V to paste.",
        ["已同步"] = "Synced", ["固定工具栏"] = "Keep toolbar open", ["已固定"] = "Pinned", ["未固定"] = "Unpinned", ["显示菜单栏图标"] = "Show menu bar icon", ["工具栏与菜单栏"] = "Toolbar and menu bar",
        ["固定后，点击其他应用不会收起工具栏。打开设置时仍会自动收起。"] = "Keep the toolbar open when switching apps. Opening Settings still hides it.",
        ["隐藏后仍可按 ⇧⌘V 或重新打开 Clipper 唤出工具栏。"] = "Press ⇧⌘V or reopen Clipper to show the toolbar when the menu bar icon is hidden.", ["{0} 条记录"] = "{0} items", ["向左翻一屏"] = "Scroll one page left", ["向右翻一屏"] = "Scroll one page right",
        ["关键词搜索、类型筛选与收藏"] = "Keyword search, type filters and favorites", ["个人设备间端到端加密同步"] = "End-to-end encrypted sync across your personal devices",
        ["月付和年付权益相同，均含 10 GB 加密云存储。"] = "Monthly and yearly plans include the same features and 10 GB encrypted cloud storage.",
        ["新账户享 3 天免费试用，无需绑卡，不会在试用结束后自动扣费。主动订阅后按 Apple 确认页续期。"] = "New accounts get a 3-day trial with no card and no automatic charge. If you subscribe, renewal follows the Apple confirmation sheet.",
        ["付款方式"] = "Payment type", ["自动续费"] = "Auto-renewing", ["一次性购买"] = "One-time purchase", ["使用期限"] = "Access period", ["年付 · 推荐"] = "Annual · Recommended", ["确认购买"] = "Confirm purchase",
        ["所选套餐暂不可用，请稍后重试。"] = "This plan is currently unavailable. Please try again later.",
        ["新账户享 3 天免费试用，无需绑卡，不会自动扣费。可选择自动续费或一次性购买。"] = "New accounts get a 3-day free trial, with no card and no automatic charge. Choose auto-renewing or one-time access.",
        ["一次购买可使用 1 个月或 1 年，到期后由你决定是否再次购买。"] = "One purchase gives 1 month or 1 year of access. Choose whether to buy again when it expires.", ["自动续费，可随时取消。"] = "Renews automatically. Cancel anytime.",
        ["单次月卡"] = "1-month pass", ["单次年卡"] = "1-year pass", ["/ 1 年"] = "/ 1 year", ["/ 1 个月"] = "/ 1 month", ["长期使用，更划算。"] = "Better value for everyday use.", ["一次付款，安心用一年。"] = "Pay once for a full year.",
        ["短期使用，没有续费负担。"] = "Short-term access without automatic renewal.", ["到期不自动续费，约 $4.17 / 月，比逐月单次购买省约 30%。"] = "No automatic renewal. About $4.17/month, saving about 30% versus 12 monthly passes.",
        ["一次性付款，到期不自动续费。"] = "Pay once. No automatic renewal.", ["所有套餐功能一致，含 10 GB 加密云存储。"] = "Every plan includes the same features and 10 GB encrypted cloud storage.",
        ["订阅将自动续费，可在账单管理中取消。"] = "Subscriptions renew automatically; cancel in billing settings.", ["美元计价，适用税费在付款时显示。"] = "Prices in USD. Applicable taxes are shown at checkout.", ["请求时间"] = "Requested", ["授权时间"] = "Authorized",
        ["图片自动缓存"] = "Automatic image cache", ["浏览时自动加载图片并加密保存在本机；已缓存内容可以离线查看。"] = "Images load while browsing and stay encrypted on this device. Cached content is available offline.", ["正在加载图片"] = "Loading image",
        ["本机历史先同步；附件在打开、复制图片或导出时下载。"] = "History syncs first. Attachments download when opened, copied or exported.", ["图片已缓存，可离线查看"] = "Image cached, available offline", ["筛选"] = "Filter",
        ["请输入完整的 12 位授权码"] = "Enter the complete 12-character authorization code.", ["12 位授权码"] = "12-character authorization code", ["扫描新设备的二维码，或输入 12 位授权码。"] = "Scan the new device’s QR code or enter its 12-character authorization code.",
        ["使用已授权设备扫描二维码，或在该设备输入下面的授权码。"] = "Scan this QR code with an authorized device, or enter the code below on that device.", ["授权码 5 分钟有效，批准后将自动连接。"] = "The code is valid for 5 minutes. This device connects automatically after approval.",
        ["将授权二维码放入取景框"] = "Place the authorization QR code in the camera view.", ["无效的设备授权二维码"] = "Invalid device authorization QR code.", ["授权成功"] = "Authorization successful", ["新设备将自动连接并同步。"] = "The new device will connect and synchronize automatically.",
        ["打开已授权设备的「设备授权与恢复」，扫描此二维码即可授权。"] = "Open Authorization & recovery on an authorized device and scan this QR code to approve.", ["扫描后自动核对并授权新设备"] = "Automatically verify and authorize the new device after scanning",
        ["在资料库顶部选择分组查看内容。分组与归属信息会在设备间同步。"] = "Choose a group at the top of your library to view its items. Groups and item assignments sync between devices.",
        ["← → 选择   空格预览   Enter 复制   Esc 收起"] = "← → Select   Space Preview   Enter Copy   Esc Hide", ["仅清理没有记录引用的本机附件。"] = "Only local attachments that are not referenced by any record will be removed.",
        ["你的剪贴板，随处可用。"] = "Your clipboard, everywhere.", ["保存排除应用"] = "Save excluded apps", ["到期时间"] = "Expires", ["刷新会员状态"] = "Refresh membership", ["历史保留期限"] = "History retention", ["反馈"] = "Feedback", ["天"] = "days",
        ["官方网站"] = "Official website", ["导出将覆盖同名内容，是否继续？"] = "Export will replace the existing item. Continue?", ["已复制，请按 Ctrl+V 粘贴。"] = "Copied. Press Ctrl+V to paste.", ["已更新"] = "Updated", ["已连接的设备"] = "Connected devices",
        ["快捷键已被占用，可从任务栏托盘打开 Clipper。"] = "The shortcut is in use. Open Clipper from the system tray.", ["快捷键已被占用，请保留托盘图标。"] = "The shortcut is in use. Keep the tray icon visible.", ["打开附件"] = "Open attachment",
        ["排除的应用（进程名，每行一个）"] = "Excluded apps (one process name per line)", ["更换授权码"] = "Renew authorization code", ["更改保留期限"] = "Change retention", ["本机将停止云端同步，请先保存恢复文件。"] = "Cloud sync will stop on this device. Save your recovery file first.",
        ["来源"] = "Source", ["查看安全事件"] = "View security events", ["清理未使用的附件"] = "Clean unused attachments", ["点击刷新查看当前会员状态。"] = "Refresh to see your current membership.", ["目标已存在"] = "Destination already exists", ["确认"] = "Confirm",
        ["网页预览暂不可用，请使用默认浏览器打开。"] = "Web preview is unavailable. Open the link in your default browser.", ["覆盖"] = "Replace", ["请填写邮箱"] = "Enter your email", ["账户与设备"] = "Account and devices", ["购买 / 管理会员"] = "Buy / manage membership",
        ["超过期限的记录将被删除，并同步到其他设备。"] = "Expired records will be deleted, and deletion will sync to other devices.", ["快捷键已被占用，请使用托盘菜单"] = "The shortcut is in use. Use the tray menu", ["显示或隐藏面板"] = "Show or hide panel",
        ["会员权益在所有平台使用同一个账户同步。"] = "Your membership syncs across all platforms with the same account.",
        ["内容在本机加密，云端同步加密数据。恢复文件和密钥请妥善保管。"] = "Content is encrypted locally. Only encrypted data syncs to the cloud. Keep your recovery file and key safe.", ["加密剪贴板 · 云端多设备同步"] = "Encrypted clipboard · Cloud sync across devices",
        ["固定面板"] = "Pin panel", ["复制后直接粘贴"] = "Paste after copying", ["显示托盘图标"] = "Show tray icon", ["暂停／启用采集"] = "Pause / enable capture", ["有效"] = "Active", ["未激活"] = "Inactive", ["记录文件与文件夹"] = "Capture files and folders",
        ["请重新登录账户"] = "Please sign in again", ["你的灵感，随处接续。"] = "Your ideas, wherever you go.", ["好灵感，值得随时接着用。"] = "Keep your best ideas within reach.",
        ["在 iPhone 保存，在 Mac 继续。文字、图片和文件，都在自己的设备间接续。"] = "Save on iPhone. Pick up on Mac. Keep your text, images and files flowing between your devices.", ["选择你的 Pro 计划"] = "Choose your Pro plan", ["推荐年付"] = "Yearly recommended",
        ["年付会员"] = "Yearly membership", ["月付会员"] = "Monthly membership", ["暂不可用"] = "Unavailable", [" / 年"] = " / year", [" / 月"] = " / month", ["一次性付款，畅用一整年。到期不自动续费。"] = "One payment for a full year. No automatic renewal.",
        ["按年扣款，自动续费，可随时取消。"] = "Billed yearly. Renews automatically. Cancel anytime.", ["适合先体验一个月"] = "Start with a month", ["月付与年付权益相同，年付更适合长期使用。"] = "The same Pro features on both plans. Yearly is designed for the long run.",
        ["一次开通，每天都用得上"] = "Made for your everyday flow", ["跨设备接续"] = "Pick up across devices", ["在手机收藏，在 Mac 继续使用。"] = "Save on your phone. Continue on your Mac.", ["10 GB 加密云空间"] = "10 GB of encrypted cloud storage",
        ["文字、图片与文件，安全同步到云端。"] = "Securely sync your text, images and files to the cloud.", ["需要的时候，随时找回"] = "Find it when you need it", ["搜索、分组、收藏，让灵感井井有条。"] = "Search, groups and favorites keep your ideas organized.",
        ["开通年付会员"] = "Get yearly Pro", ["开通月付会员"] = "Get monthly Pro", ["按连续月付 12 个月计算"] = "Compared with 12 consecutive monthly payments", ["语言"] = "Language", ["跟随系统"] = "Follow system", ["按需创建分组"] = "Create groups when you need them",
        ["内容默认保存在最近中。创建分组后，再按需要整理。"] = "New items appear in Recent. Create groups whenever you want to organize them.", ["也可拖动面板顶部调整高度，始终固定在任务栏上方。"] = "You can also drag the top edge to resize the panel. It stays above the taskbar.",
        ["免费试用"] = "Free trial", ["关闭设置或面板不会退出应用，Clipper 会在后台常驻。"] = "Closing settings or the panel keeps Clipper running in the background.", ["原生 Windows 客户端"] = "Native Windows client", ["唤出面板：Ctrl+Shift+V"] = "Open panel: Ctrl+Shift+V",
        ["恢复文件"] = "Recovery file", ["恢复文件包含解密密钥，请离线保存，不要发送给他人。"] = "Recovery files contain your decryption key. Store them offline and do not share them.", ["拖动调整高度，面板始终贴底"] = "Drag to resize; the panel stays at the bottom",
        ["授权新设备"] = "Authorize a new device", ["本机加密保存，在你的设备间接续。"] = "Encrypted on your device. Pick up where you left off across devices.", ["条款与隐私"] = "Terms and privacy",
        ["每行一个 Windows 进程名，例如 1Password.exe、Bitwarden.exe。"] = "One Windows process name per line, such as 1Password.exe or Bitwarden.exe.", ["没有可显示的登录记录"] = "No sign-in records to display", ["管理订阅"] = "Manage subscription", ["网页账户"] = "Web account",
        ["隐藏后仍可按 Ctrl+Shift+V 或重新打开 Clipper 唤出工具栏。"] = "Use Ctrl+Shift+V or reopen Clipper to show the panel when the tray icon is hidden.", ["面板高度"] = "Panel height", ["预览权益"] = "Preview access",
        ["默认粘贴到刚才的应用；目标应用权限较高时，请按 Ctrl+V 手动粘贴。"] = "Paste into the previous app by default. If it runs with higher privileges, press Ctrl+V manually.", ["隐私保护"] = "Privacy protection",
        ["Free 免费版"] = "Free", ["Free 与 Pro"] = "Free and Pro", ["Free · 永久免费"] = "Free · Free forever", ["设备数量"] = "Device count", ["已绑定设备"] = "Linked devices", ["3 台 · 已包含"] = "3 · Included", ["4 台"] = "4 devices", ["5 台"] = "5 devices",
        ["2 台设备同步 · 200 MB 云空间 · 最近 7 天历史"] = "Sync 2 devices · 200 MB cloud storage · 7-day history", ["50 条收藏 · 3 个分组 · 单个附件最高 10 MB"] = "50 favorites · 3 groups · Up to 10 MB per attachment",
        ["默认 3 台，可选 4 或 5 台 · 10 GB 共享云空间"] = "3 devices included, choose 4 or 5 · 10 GB shared cloud storage", ["历史不限时间；收藏与分组不限数量，均受空间限制。"] = "No history time limit or separate favorite/group count limits, within your storage allowance.",
        ["单个附件最高 100 MB · 自定义保留规则"] = "Up to 100 MB per attachment · Custom retention", ["两种方案都支持自动云同步、搜索、预览、端到端加密和导出。"] = "Both plans include automatic cloud sync, search, previews, end-to-end encryption and export.",
        ["试用结束后回到 Free，继续两台同步。Agent 不包含在当前套餐。"] = "After your trial, continue syncing 2 devices on Free. Agent is not included in current plans.", ["一次性月卡和年卡包含 3 台设备。"] = "One-time month and year passes include 3 devices.",
        ["第 4、5 台每台增加 $0.99/月或 $7.99/年。总价以商店确认页为准。"] = "Each extra device costs $0.99/month or $7.99/year, up to 5 devices. Confirm the local total in the store.",
        ["解绑旧设备后可免费换机，所有设备共享云空间。"] = "Unlink an old device to replace it at no extra cost. All devices share cloud storage.", ["从两台设备开始，免费接续。"] = "Start with two devices. Keep them in sync for free.",
        ["Free 永久免费。Pro 提供更长历史、更大空间和更多设备。"] = "Free is yours to keep. Pro adds longer history, more storage and more devices.", ["永久免费，无需绑卡。"] = "Free forever. No card required.", ["选择 Pro"] = "Choose Pro",
        ["包含 3 台；第 4、5 台每台增加 $0.99/月或 $7.99/年。"] = "3 devices included. Each extra device costs $0.99/month or $7.99/year, up to 5.",
        ["按同时绑定的设备数计算，解绑旧设备后可免费换机。月付和年付权益相同。"] = "Counts currently linked devices. Replace old devices at no charge. Monthly and annual plans have the same benefits.",
        ["2 台设备自动同步"] = "Automatic sync across 2 devices", ["200 MB 加密云空间"] = "200 MB encrypted cloud storage", ["最近 7 天历史 · 50 条收藏 · 3 个分组"] = "7-day history · 50 favorites · 3 groups", ["单个附件最高 10 MB"] = "Up to 10 MB per attachment",
        ["基础搜索、预览、加密和数据导出"] = "Search, previews, encryption and data export", ["默认 3 台设备，可选 4 或 5 台"] = "3 devices included; choose 4 or 5", ["10 GB 加密云空间，所有设备共享"] = "10 GB encrypted cloud storage shared across devices",
        ["历史不限时间，受空间限制"] = "No history time limit, within your storage allowance", ["收藏与分组不限数量，受空间限制"] = "No separate favorite or group limits, within your storage allowance", ["单个附件最高 100 MB"] = "Up to 100 MB per attachment",
        ["自定义保留规则；Agent 不包含在当前套餐"] = "Custom retention; Agent is not included in current plans",
        ["Pro 含 10 GB 加密云空间，所选设备共享。一次性月卡和年卡包含 3 台设备。"] = "Pro includes 10 GB shared cloud storage. One-time month and year passes include 3 devices.", ["当前已绑定："] = "Currently linked: ", ["永久免费"] = "Free forever",
        ["device_limit_reached"] = "Device limit reached. Unlink an old device or upgrade your device allowance.", ["attachment_limit_reached"] = "This attachment exceeds your plan limit.",
        ["favourite_limit_reached"] = "Free includes 50 favorites. Remove a favorite or upgrade to Pro.", ["group_limit_reached"] = "Free includes 3 groups. Upgrade to Pro for more.", ["pro_feature_required"] = "This feature requires Pro.",
        ["设备名额已满，请解绑旧设备或升级设备数量。"] = "Device limit reached. Unlink an old device or upgrade your allowance.",
        ["3/4/5 台：月付 $3.99/$4.99/$5.99；年付 $29.99/$37.99/$45.99。"] = "3/4/5 devices: $3.99/$4.99/$5.99 monthly; $29.99/$37.99/$45.99 annually.",
        ["3/4/5 台：月付 $3.99/$4.99/$5.99；年付 $29.99/$37.99/$45.99。当地总价以商店确认页为准。"] = "3/4/5 devices: $3.99/$4.99/$5.99 monthly; $29.99/$37.99/$45.99 annually. Confirm the local total in the store.",
        ["试用结束后回到 Free，继续两台设备同步，享 200 MB 云空间。"] = "After your trial, continue syncing 2 devices on Free with 200 MB of cloud storage.", ["5 台 · 推荐"] = "5 devices · Recommended", ["3 台"] = "3 devices",
        ["同步设备"] = "Synced devices", ["云空间"] = "Cloud storage", ["不限时间¹"] = "No time limit¹", ["不限数量¹"] = "Unlimited¹", ["单个附件"] = "Per attachment", ["套餐对比"] = "Compare plans", ["¹ 受账户共享云空间限制。"] = "¹ Subject to shared account storage.",
        ["每台设备，都在一起。"] = "All your devices. Together.", ["订阅 Pro"] = "Subscribe to Pro", ["请管理现有订阅"] = "Manage your existing subscription",
        ["按所选周期自动续费，可随时取消。最终价格与税费以付款页为准。"] = "Renews automatically at your selected interval. Cancel anytime. Final price and taxes appear at checkout.", ["Plus 已开通"] = "Plus active", ["订阅 Plus"] = "Subscribe to Plus",
        ["Plus · 推荐"] = "Plus · Recommended", ["更多空间"] = "More storage", ["规划中 · 尚未实现"] = "Planned · Not available", ["只读（Mac）"] = "Read only (Mac)", ["读写与整理（Mac）"] = "Read/write & organize (Mac)",
        ["Agent 需 macOS 直接下载版运行并授权；删除逐次确认。"] = "Agent requires the running direct-download macOS app and separate consent; approve every deletion.", ["左右滑动对比套餐"] = "Swipe to compare plans",
        ["新账户即享 3 天 Pro，无需付款，到期自动回到 Free。"] = "New accounts get 3 days of Pro. No payment required. Returns to Free automatically.", ["正在体验 Pro，到期自动回到 Free，不会扣款。"] = "You’re trying Pro. Returns to Free when the trial ends. No charge.",
        ["Pro 体验已结束，现为 Free。选择月付或年付，升级 Plus 或 Pro。"] = "Your Pro trial has ended. You’re on Free. Upgrade to Plus or Pro, monthly or yearly.",
        ["¹ 受账户共享云空间限制。Agent 尚未实现。月付和年付不另附试用期。"] = "¹ Subject to shared account storage. Agent is not implemented. Monthly and yearly subscriptions include no additional trial.",
        ["$29.99 / 年"] = "$29.99 / year", ["$3.99 / 月"] = "$3.99 / month", ["$45.99 / 年"] = "$45.99 / year", ["$5.99 / 月"] = "$5.99 / month", ["原套餐保留 10 GB；切换至 Plus 后为 5 GB。"] = "Your legacy plan retains 10 GB. Switching to Plus changes storage to 5 GB.",
        ["会员类型"] = "Membership type", ["会员状态"] = "Membership status", ["Pro 试用"] = "Pro trial", ["试用截止时间"] = "Trial ends", ["当前周期截止时间"] = "Current period ends", ["试用中"] = "Trial active", ["已开通"] = "Active",
        ["已取消续费，到期后结束"] = "Renewal cancelled; active until expiry", ["会员信息暂不可用"] = "Membership information unavailable", ["正在加载会员信息…"] = "Loading membership…", ["管理员"] = "Administrator",
        ["attachment incomplete"] = "attachment incomplete", ["attachment size mismatch"] = "attachment size mismatch", ["ciphertext exceeds size limit"] = "ciphertext exceeds size limit",
        ["encrypted operation exceeds sync limit; shorten the content or import it as a file"] = "encrypted operation exceeds sync limit; shorten the content or import it as a file", ["envelope identity mismatch"] = "envelope identity mismatch",
        ["envelope signing identity mismatch"] = "envelope signing identity mismatch", ["file changed"] = "file changed", ["file changed while reading"] = "file changed while reading", ["file exceeds 1 GiB"] = "file exceeds 1 GiB", ["filename required"] = "filename required",
        ["folder changed while reading"] = "folder changed while reading", ["folder contains symlink or special file"] = "folder contains symlink or special file", ["folder exceeds 1 GiB"] = "folder exceeds 1 GiB", ["folder exceeds 200 entries"] = "folder exceeds 200 entries",
        ["folder exceeds 300 chunks"] = "folder exceeds 300 chunks", ["folder manifest exceeds 60000 bytes"] = "folder manifest exceeds 60000 bytes", ["incomplete attachment chunk"] = "incomplete attachment chunk", ["invalid asset id"] = "invalid asset id",
        ["invalid clip id"] = "invalid clip id", ["invalid file or size limit exceeded"] = "invalid file or size limit exceeded", ["invalid folder chunk range"] = "invalid folder chunk range", ["invalid key or nonce"] = "invalid key or nonce", ["invalid local key"] = "invalid local key",
        ["invalid remote operation"] = "invalid remote operation", ["invalid retention period"] = "invalid retention period", ["invalid share packet id"] = "invalid share packet id", ["invalid tombstone"] = "invalid tombstone", ["invalid vault file"] = "invalid vault file",
        ["invalid vault state"] = "invalid vault state", ["local history or pending operations already exist"] = "local history or pending operations already exist", ["memory import exceeds 25 MiB"] = "memory import exceeds 25 MiB",
        ["only regular files at most 1 GiB may be imported"] = "only regular files at most 1 GiB may be imported", ["operation not found"] = "operation not found", ["operation too large"] = "operation too large",
        ["preview exceeds 25 MiB or is a folder"] = "preview exceeds 25 MiB or is a folder", ["real folder required"] = "real folder required", ["shared attachment exceeds 20 MiB"] = "shared attachment exceeds 20 MiB",
        ["shared text must be nonempty and at most 32 KiB"] = "shared text must be nonempty and at most 32 KiB", ["symlink path rejected"] = "symlink path rejected", ["text clip has no text content"] = "text clip has no text content", ["unsafe relative path"] = "unsafe relative path",
        ["unsupported envelope parameters"] = "unsupported envelope parameters", ["vault state exceeds 32 MiB"] = "vault state exceeds 32 MiB",
        ["storage_quota"] = "Cloud storage is full. Remove attachments or upgrade your plan.", ["quota_exceeded"] = "Cloud storage is full. Remove attachments or upgrade your plan.", ["quota_or_state_changed"] = "Storage is full or device access changed. Refresh and try again.",
        ["membership_unavailable"] = "Membership could not be verified. Please try again shortly.", ["subscription_required"] = "This action requires an active membership. Check your account.", ["session_expired"] = "Your session expired. Sign in again.",
        ["unauthorized"] = "Your session is no longer valid. Sign in again.", ["invalid_credentials"] = "Email or password is incorrect. Please try again.", ["unlock_required"] = "Authorize this device to unlock your library first.",
        ["device_revoked"] = "This device was unlinked. Authorize it again.", ["try_later"] = "Too many attempts. Please try again later.", ["network_error"] = "Cannot connect to sync. Check your network and try again.",
        ["context deadline exceeded"] = "The connection timed out. Check your network and try again.", ["Client.Timeout exceeded"] = "The connection timed out. Check your network and try again.",
        ["{0} 秒后重发"] = "Resend in {0}s", ["价格加载中"] = "Loading prices", ["请在网页确认价格"] = "Confirm pricing on the web", ["年"] = "year", ["月"] = "month", ["搜索"] = "Search", ["文本不能为空且不能超过 32 KiB"] = "Text must be nonempty and at most 32 KiB",
        ["申请时间"] = "Requested", ["自定义保留规则"] = "Custom retention rules", ["语言切换立即生效；跟随系统时，其他语言默认使用英文。"] = "Language changes apply immediately. Other system languages use English.", ["请求失败"] = "Request failed", ["最近活跃"] = "Last active",
        ["预览不可用，仍可作为文件导入"] = "Preview unavailable. You can still import the file.", ["重试失败项目"] = "Retry failed items", ["此文件暂不支持预览，可导出后使用其他应用打开。"] = "Preview is unavailable for this file. Export it to open in another app.",
        ["确认请求设备"] = "Confirm the requesting device", ["退出账号"] = "Sign out", ["正在自动检查授权结果"] = "Checking authorization automatically", ["授权码已过期，请更换授权码"] = "This code has expired. Request a new code.", ["简体中文"] = "简体中文",
        ["错误语音播报"] = "Speak error messages", ["不限制"] = "Unlimited", ["超级管理员 · Pro"] = "Super administrator · Pro", ["账号已登录"] = "Signed in", ["连接你的资料库"] = "Connect your library", ["未保存内容不会加入资料库。"] = "Unsaved content will not be added to your library.",
        ["待处理会话无法恢复，请重新验证邮箱。"] = "Your pending session could not be restored. Verify your email again.", ["以账户权益为准"] = "See account entitlement",
        ["套餐供应和价格以当前线上目录为准；权益以服务端账户信息为准。"] = "Plans and pricing follow the current online catalogue. Your server account determines access.", ["上一页"] = "Previous page", ["下一页"] = "Next page", ["搜索全文"] = "Search full text", ["查找下一个"] = "Find next",
        ["文本预览（不保留原版式）"] = "Text preview (original layout is not preserved)", ["PDF 无法打开；如已加密，请输入密码重试。"] = "Cannot open PDF. If encrypted, enter its password and retry.", ["此文件暂不支持完整预览。"] = "Full preview is unavailable for this format.",
        ["正在加载预览…"] = "Loading preview…", ["网页预览"] = "Web preview", ["原文"] = "Original text",
        ["备用授权码 {0} 秒后失效"] = "Backup code expires in {0} s"
    };
}

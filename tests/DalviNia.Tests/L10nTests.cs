using System.Globalization;
using DalviNia;
using Xunit;

namespace DalviNia.Tests;

// Sets CurrentCulture and CurrentUICulture for one test and restores both. Every test that
// depends on the culture belongs to the "culture" collection, so such tests never run in parallel.
sealed class Culture : IDisposable
{
    readonly CultureInfo culture = CultureInfo.CurrentCulture, ui = CultureInfo.CurrentUICulture;
    public Culture(string name) => CultureInfo.CurrentCulture = CultureInfo.CurrentUICulture = CultureInfo.GetCultureInfo(name);
    public void Dispose() => (CultureInfo.CurrentCulture, CultureInfo.CurrentUICulture) = (culture, ui);
}

[Collection("culture")]
public class L10nTests
{
    const string Unauthorized = "Your session is no longer valid. Sign in again.";
    const string Network = "Cannot connect to sync. Check your network and try again.";

    [Theory]
    [InlineData("zh-CN", "read a.txt: file changed while reading", "读取时文件发生变化")] // the longest key wins
    [InlineData("zh-CN", "read a.txt: file changed", "文件已发生变化")]
    [InlineData("en-US", "POST /ops: HTTP 401 unauthorized", Unauthorized)]
    [InlineData("zh-CN", "HTTP 401: unauthorized.", "登录状态已失效，请重新登录。")]
    [InlineData("zh-CN", "登录失败unauthorized", "登录状态已失效，请重新登录。")]           // Chinese text is no word character
    [InlineData("en-US", "unauthorized_client", "Request failed")]                       // word boundary
    [InlineData("zh-CN", "unauthorized_client", "请求失败")]
    [InlineData("en-US", "xunauthorized", "Request failed")]
    [InlineData("en-US", "_unauthorized", "Request failed")]
    [InlineData("en-US", "Unauthorized", "Request failed")]                              // case-sensitive
    [InlineData("zh-CN", "Client.Timeout exceeded", "连接超时，请检查网络后重试。")]
    [InlineData("zh-CN", "ClientXTimeout exceeded", "无法连接同步服务，请检查网络后重试。")]       // the dot is literal
    [InlineData("en-US", "dial tcp: connection refused", Network)]
    [InlineData("en-US", "tls HANDSHAKE failure", Network)]
    [InlineData("zh-CN", "dial tcp: connection refused", "无法连接同步服务，请检查网络后重试。")]
    [InlineData("en-US", "资料库已锁定", "Library locked")]                                 // known text passes through Text
    [InlineData("zh-CN", "资料库已锁定", "资料库已锁定")]
    [InlineData("en-US", "Library locked", "Library locked")]
    [InlineData("en-US", "boom at 0x1f", "Request failed")]                              // raw text is never shown
    public void Error(string culture, string raw, string expected)
    {
        using var _ = new Culture(culture);
        Assert.Equal(expected, L10n.Error(raw));
    }

    [Theory]
    [InlineData("HTTP 503", "Request failed")]
    [InlineData("http: 404", "Request failed")]
    [InlineData("GET /x HTTP404", "Request failed")]
    [InlineData("HTTP 4000", "Request failed")]
    [InlineData("HTTP/1.1 404", "HTTP/1.1 404")]
    [InlineData("HTTP 200", "HTTP 200")]
    [InlineData("unauthorized_client", "Request failed")] // any key substring routes to Error
    [InlineData("HTTP 401 unauthorized", Unauthorized)]
    [InlineData("connection refused", "connection refused")]
    [InlineData("3 条待上传", "3 pending uploads")]
    public void ServiceStatusRoutesErrorsToError(string raw, string expected)
    {
        using var _ = new Culture("en-US");
        Assert.Equal(expected, L10n.ServiceStatus(raw));
    }

    [Theory]
    [InlineData("zh-CN", "端到端加密", "端到端加密")]
    [InlineData("en-US", "端到端加密", "End-to-end encryption")]
    [InlineData("zh-CN", "unauthorized", "登录状态已失效，请重新登录。")]
    [InlineData("zh-TW", "unauthorized", "登录状态已失效，请重新登录。")]
    [InlineData("en-US", "unauthorized", Unauthorized)]
    [InlineData("fr-FR", "unauthorized", Unauthorized)]
    [InlineData("", "unauthorized", Unauthorized)]
    [InlineData("en-US", "3 条待上传", "3 pending uploads")]
    [InlineData("en-US", "3条待上传", "3条待上传")]
    [InlineData("zh-CN", "3 条待上传", "3 条待上传")]               // patterns are for English only
    [InlineData("en-US", "云同步：network down (2)", "Cloud sync: network down (2)")]
    [InlineData("en-US", "云同步：a (b) (c)", "Cloud sync: a (b) (c)")]
    [InlineData("en-US", "已拉取远端历史；2 条上传待重试：x", "Cloud history downloaded; 2 uploads will retry: x")]
    [InlineData("en-US", "未知的文字", "未知的文字")]
    public void Text(string culture, string key, string expected)
    {
        using var _ = new Culture(culture);
        Assert.Equal(expected, L10n.Text(key));
    }

    [Theory]
    [InlineData("en-US", "{0} 天", new object[] { 7 }, "7 days")]
    [InlineData("zh-CN", "{0} 天", new object[] { 7 }, "7 天")]
    [InlineData("en-US", "{0}/{1}", new object[] { "x" }, "x/{1}")]                 // index past the end stays literal
    [InlineData("en-US", "{0}/{99999999999}", new object[] { "x" }, "x/{99999999999}")]
    [InlineData("en-US", "{0:N0} %@ {{0}}", new object[] { "x" }, "{0:N0} %@ {x}")]
    [InlineData("en-US", "{0}-{1}", new object[] { "{1}", "b" }, "{1}-b")]          // a single pass
    [InlineData("de-DE", "{0}", new object[] { 1234.5 }, "1234,5")]
    public void Template(string culture, string key, object[] arguments, string expected)
    {
        using var _ = new Culture(culture);
        Assert.Equal(expected, L10n.Template(key, arguments));
    }
}

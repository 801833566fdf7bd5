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
    [InlineData("en-US", "POST /ops: HTTP 401 unauthorized", Unauthorized)]
    [InlineData("zh-CN", "登录失败unauthorized", "登录状态已失效，请重新登录。")]           // Chinese text is no word character
    [InlineData("en-US", "unauthorized_client", "Request failed")]                       // word boundary
    [InlineData("en-US", "xunauthorized", "Request failed")]
    [InlineData("en-US", "Unauthorized", "Request failed")]                              // case-sensitive
    [InlineData("zh-CN", "ClientXTimeout exceeded", "无法连接同步服务，请检查网络后重试。")]       // the dot is literal
    [InlineData("en-US", "tls HANDSHAKE failure", Network)]
    [InlineData("en-US", "资料库已锁定", "Library locked")]                                 // known text passes through Text
    public void Error(string culture, string raw, string expected)
    {
        using var _ = new Culture(culture);
        Assert.Equal(expected, L10n.Error(raw));
    }

    [Theory]
    [InlineData("http: 404", "Request failed")]
    [InlineData("HTTP/1.1 404", "HTTP/1.1 404")]
    [InlineData("unauthorized_client", "Request failed")] // any key substring routes to Error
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
    [InlineData("en-US", "3条待上传", "3条待上传")]
    [InlineData("en-US", "云同步：network down (2)", "Cloud sync: network down (2)")]
    public void Text(string culture, string key, string expected)
    {
        using var _ = new Culture(culture);
        Assert.Equal(expected, L10n.Text(key));
    }

    [Theory]
    [InlineData("en-US", "{0} 天", new object[] { 7 }, "7 days")]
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

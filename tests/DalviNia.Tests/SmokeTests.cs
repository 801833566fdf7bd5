using System.Text.Json.Nodes;
using DalviNia;
using Xunit;

namespace DalviNia.Tests;

public class SmokeTests
{
    [Fact]
    public void Loads() => Assert.Equal("link", ClipPresentation.Kind(new JsonObject { ["text"] = "see https://example.com" }));
}

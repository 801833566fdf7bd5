using System.Text;
using DalviNia;
using Xunit;

namespace DalviNia.Tests;

public class LineReaderTests
{
    // Hands out at most `chunk` bytes per read, so lines and multi-byte characters span reads.
    sealed class ChunkedStream(byte[] data, int chunk) : MemoryStream(data)
    {
        public override ValueTask<int> ReadAsync(Memory<byte> buffer, CancellationToken token = default) =>
            base.ReadAsync(buffer[..Math.Min(chunk, buffer.Length)], token);
    }

    static BoundedLineReader Reader(string text, int chunk) => Reader(Encoding.UTF8.GetBytes(text), chunk);
    static BoundedLineReader Reader(byte[] data, int chunk) => new(new ChunkedStream(data, chunk));

    [Theory]
    [InlineData(1)]
    [InlineData(8192)]
    public async Task ReadsLinesAcrossReadsAndDropsOnlyTheCarriageReturn(int chunk)
    {
        var longLine = new string('x', 10000); // longer than the reader's 8 KB buffer
        var reader = Reader($"a\nbc \r\nd€f\n\n{longLine}\nrest", chunk);
        foreach (var expected in new[] { "a", "bc ", "d€f", "", longLine })
            Assert.Equal(expected, await reader.ReadAsync(20000, default));
        // "rest" has no newline: a partial line at end of stream is not returned.
        await Assert.ThrowsAsync<EndOfStreamException>(() => reader.ReadAsync(20000, default));
    }

    [Theory]
    [InlineData(2)]
    [InlineData(8192)]
    public async Task LineOfExactlyTheLimitPassesAndOneMoreByteThrows(int chunk)
    {
        var reader = Reader("12345\n€45\n123456\n", chunk);
        Assert.Equal("12345", await reader.ReadAsync(5, default));
        Assert.Equal("€45", await reader.ReadAsync(5, default)); // the limit counts bytes: 3 + 2
        await Assert.ThrowsAsync<IOException>(() => reader.ReadAsync(5, default));
    }

    [Fact]
    public async Task InvalidUtf8Throws() =>
        await Assert.ThrowsAsync<DecoderFallbackException>(() => Reader(new byte[] { (byte)'a', 0xFF, (byte)'\n' }, 8192).ReadAsync(100, default));
}

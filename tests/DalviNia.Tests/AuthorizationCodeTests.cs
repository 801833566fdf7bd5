/*
 * Checks AuthorizationCode against fixed inputs: Normalize and Payload must turn typed forms into
 * one canonical string or null, and Encode and Decode must carry a code through a QR pixel image
 * and back.
 */
using DalviNia;
using Xunit;

namespace DalviNia.Tests;

public class AuthorizationCodeTests
{
    [Theory]
    [InlineData(" abcd-efgh-jk23 ", "ABCDEFGHJK23")]
    [InlineData("ABCDEFGHJK2", null)]     // 11 symbols
    [InlineData("ABCDEFGHJKI3", null)]    // I, O, 0 and 1 are not in the alphabet
    [InlineData(null, null)]
    public void Normalize(string? value, string? expected) => Assert.Equal(expected, AuthorizationCode.Normalize(value));

    /// <summary>
    /// Payload accepts a bare code or the prefixed form with a code and 16 hex digits. It trims
    /// outer whitespace and upper-cases the code and the hex, but requires the prefix exactly as
    /// written in lower case.
    /// </summary>
    [Theory]
    [InlineData("abcd-efgh-jk23", "ABCDEFGHJK23")]
    [InlineData("cliper-pair-v1:abcd-efgh-jk23:0123456789abcdef", "cliper-pair-v1:ABCDEFGHJK23:0123456789ABCDEF")]
    [InlineData("  cliper-pair-v1:ABCDEFGHJK23:FEDCBA9876543210\n", "cliper-pair-v1:ABCDEFGHJK23:FEDCBA9876543210")]
    [InlineData("CLIPER-PAIR-V1:ABCDEFGHJK23:0123456789ABCDEF", null)] // the prefix is case-sensitive
    [InlineData("cliper-pair-v1:ABCDEFGHJK21:0123456789ABCDEF", null)] // invalid code
    [InlineData("cliper-pair-v1:ABCDEFGHJK23:0123456789ABCDE", null)]  // 15 hex digits
    [InlineData("cliper-pair-v1:ABCDEFGHJK23:0123456789ABCDEG", null)] // not hex
    [InlineData("cliper-pair-v1:ABCDEFGHJK23", null)]
    [InlineData(null, null)]
    public void Payload(string? value, string? expected) => Assert.Equal(expected, AuthorizationCode.Payload(value));

    [Fact]
    public void EncodedQrDecodesToTheCanonicalPayload()
    {
        // Encode is given the lower-case hyphenated form and Decode must still return the
        // canonical payload, so encoding normalises first; the buffer holds four bytes per pixel.
        var image = AuthorizationCode.Encode("cliper-pair-v1:abcd-efgh-jk23:0123456789abcdef");
        Assert.Equal(image.Width * image.Height * 4, image.Pixels.Length);
        Assert.Equal("cliper-pair-v1:ABCDEFGHJK23:0123456789ABCDEF", AuthorizationCode.Decode(image.Pixels, image.Width, image.Height));
    }

    [Fact]
    public void EncodeRejectsAnInvalidCode() => Assert.Throws<ArgumentException>(() => AuthorizationCode.Encode("ABCDEFGHJK21"));

    /// <summary>
    /// A uniform buffer of 255 bytes holds no code, and Decode must report that as null rather than
    /// throw.
    /// </summary>
    [Fact]
    public void BlankImageDecodesToNull() =>
        Assert.Null(AuthorizationCode.Decode(Enumerable.Repeat((byte)255, 232 * 232 * 4).ToArray(), 232, 232));
}

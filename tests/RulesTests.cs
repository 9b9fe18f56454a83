/*
 * Pure checks that need no scene: the natural sort order of row names, the extension tests for
 * music, playlist and picture files, and the share URL escaping and password round trip.
 */
using Assets.Scripts.Business;
using Assets.Scripts.Helpers;
using Assets.Scripts.Helpers.MacHelpers;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Rules the listing jobs rest on: the order of list rows, the file kinds by extension, and a
    /// share's URL and stored password.
    /// </summary>
    public class RulesTests
    {
        [Fact]
        public void NaturalComparerOrdersRowsByNumberThenIgnoringCase()
        {
            var sorted = NaturalComparer.Sort(new[] { "Track 10.flac", "track 2.flac", "Track 1.flac", "Album b", "album A" });

            // Numbers compare by value, so 10 follows 2, and case is ignored, so "album A"
            // precedes "Album b"; a null array comes back null.
            Assert.Equal(new[] { "album A", "Album b", "Track 1.flac", "track 2.flac", "Track 10.flac" }, sorted);
            Assert.Null(NaturalComparer.Sort((string[])null));
        }

        [Fact]
        public void ScanConstTellsFileKindsByDottedExtensionInAnyCase()
        {
            Assert.True(ScanConst.IsMusicFile(".FLAC"));
            // The extension must include its dot; a bare name or null is not a music file.
            Assert.False(ScanConst.IsMusicFile("flac"));
            Assert.False(ScanConst.IsMusicFile(".jpg"));
            Assert.False(ScanConst.IsMusicFile(null));
            Assert.True(ScanConst.IsPlaylistFile(".M3U8"));
            Assert.True(ScanConst.IsPictureFile(".Png"));
            Assert.False(ScanConst.IsPictureFile(".m3u"));
        }

        [Fact]
        public void ShareUrlPartsEscapeEveryByteAndAStoredPasswordDecryptsWhole()
        {
            // Each UTF-8 byte of a non-ASCII character is escaped on its own, é becoming %C3%A9
            // and € %E2%82%AC; plain letters stay and a space becomes %20.
            Assert.Equal("%C3%A9t%C3%A9", OSXSystemCallsHelper.PathToHexa("été"));
            Assert.Equal("5%E2%82%AC%20cd", OSXSystemCallsHelper.PathToHexa("5€ cd"));

            var password = "a long share password, 40 characters ok";
            Assert.Equal(password, CryptoHelper.Decrypt(CryptoHelper.Encrypt(password)));
        }
    }
}

/*
 * Unit tests for the EldeTor.Commons helpers, covering file naming, encoding detection, shortcut
 * files, copying and moving, enum display texts, program logging, URLs, string replacement, and
 * two editor controls. FileUtilityTests works in a per-test temporary folder that Dispose removes.
 * The rule tests need no setup, apart from a local log sink that gathers what ProgramLog writes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using EldeTor.Commons;
using EldeTor.Commons.Forms;
using Xunit;

namespace EldeTor.Tests
{
    public class FileUtilityTests : IDisposable
    {
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "eldetor-" + Guid.NewGuid().ToString("N"));

        public FileUtilityTests()
        {
            Directory.CreateDirectory(_dir);
        }

        public void Dispose()
        {
            Directory.Delete(_dir, true);
        }

        [Fact]
        public void DownloadNameIsCutValidatedAndMadeUnique()
        {
            File.WriteAllText(Path.Combine(_dir, "a_b.txt"), "");
            File.WriteAllText(Path.Combine(_dir, "a_b(1).txt"), "");
            // Trace: "a/b.txt?w=1&h=2" is cut at '?' to "a/b.txt". The '/' then becomes '_' to
            // give "a_b.txt". Both "a_b.txt" and "a_b(1).txt" already exist, so "a_b(2).txt" is
            // returned.
            string name = "a/b.txt?w=1&h=2".CutQuestionToEnd().ValidFileName().GetUniqueFileName(_dir);
            Assert.Equal("a_b(2).txt", name);
            Assert.Equal("free.txt", "free.txt".GetUniqueFileName(_dir));
            Assert.Equal("noquery.jpg", "noquery.jpg".CutQuestionToEnd());
            // With an explicit replacement character, both the '/' and the NUL become '-'.
            Assert.Equal("x-y-", FileUtility.ValidFileName("x/y\0", '-'));
        }

        /// <summary>
        /// Each row pairs a byte sequence with the code page GetEncoding should report; 0 means it
        /// returns null.
        /// </summary>
        [Theory]
        [InlineData(new byte[] { 0x61, 0x62, 0x0A }, 20127)]
        [InlineData(new byte[] { 0xE6, 0x97, 0xA5, 0xE6, 0x9C, 0xAC, 0xE8, 0xAA, 0x9E, 0xE3, 0x81, 0xAE }, 65001)]
        [InlineData(new byte[] { 0x93, 0xFA, 0x96, 0x7B, 0x8C, 0xEA, 0x82, 0xCC, 0x83, 0x65, 0x83, 0x4C }, 932)]
        [InlineData(new byte[] { 0xC6, 0xFC, 0xCB, 0xDC, 0xB8, 0xEC, 0xA4, 0xCE, 0xA5, 0xC6, 0xA5, 0xAD }, 51932)]
        [InlineData(new byte[] { 0x1B, 0x24, 0x42, 0x46, 0x7C, 0x4B, 0x5C, 0x1B, 0x28, 0x42 }, 50220)]
        [InlineData(new byte[] { 0x61, 0x00, 0x62, 0x00 }, 1200)]
        [InlineData(new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x01, 0x02 }, 0)]
        [InlineData(new byte[] { 0xE0, 0xE0 }, 0)]
        public void GetEncodingGuessesFromBytes(byte[] bytes, int codePage)
        {
            Encoding encoding = FileUtility.GetEncoding(bytes);
            // A null result is mapped to 0, so one int column covers both outcomes.
            Assert.Equal(codePage, encoding == null ? 0 : encoding.CodePage);
        }

        [Fact]
        public void GetUrlFromFileReadsTheUrlLine()
        {
            string path = Path.Combine(_dir, "link.url");
            // The value after "URL=" is returned verbatim, query included; a missing file gives
            // null rather than throwing.
            File.WriteAllLines(path, new[] { "[InternetShortcut]", "URL=http://127.0.0.1/x?a=1" });
            Assert.Equal("http://127.0.0.1/x?a=1", FileUtility.GetUrlFromFile(path));
            Assert.Null(FileUtility.GetUrlFromFile(Path.Combine(_dir, "missing.url")));
        }

        [Fact]
        public void CopyAndMoveIntoAFolder()
        {
            string src = Path.Combine(_dir, "src.txt");
            string dest = Path.Combine(_dir, "dest");
            File.WriteAllText(src, "data");
            // The target folder is not created; it must exist first.
            Assert.Throws<DirectoryNotFoundException>(() => FileUtility.FileCopyToDirectory(src, dest));
            Directory.CreateDirectory(dest);
            FileUtility.FileCopyToDirectory(src, dest);
            // Copying again without overwrite throws because the file is already there; passing
            // true overwrites it.
            Assert.Throws<IOException>(() => FileUtility.FileCopyToDirectory(src, dest));
            FileUtility.FileCopyToDirectory(src, dest, true);
            // Removed so that the move below does not hit an existing file.
            File.Delete(Path.Combine(dest, "src.txt"));
            FileUtility.FileMoveToDirectory(src, dest);
            Assert.False(File.Exists(src));
            Assert.Equal("data", File.ReadAllText(Path.Combine(dest, "src.txt")));
            // After the move the source is gone, so a second move throws FileNotFoundException.
            Assert.Throws<FileNotFoundException>(() => FileUtility.FileMoveToDirectory(src, dest));
        }
    }

    public class CommonsRuleTests
    {
        /// <summary>
        /// EnumTag attaches a display text to each member, which GetText and TextToEnum map in both
        /// directions.
        /// </summary>
        private enum Colour
        {
            [EnumTag("赤")]
            Red,
            [EnumTag("青")]
            Blue,
        }

        [Fact]
        public void EnumTextsGoBothWays()
        {
            Assert.Equal("青", Colour.Blue.GetText());
            Assert.Equal(Colour.Blue, EnumHelper.TextToEnum<Colour>("青"));
            // Assert.Throws matches the exact type, so an unknown text must raise a plain
            // Exception.
            Assert.Throws<Exception>(() => EnumHelper.TextToEnum<Colour>("緑"));
        }

        /// <summary>
        /// Records each write as "type:text", so one entry stands for one Write call.
        /// </summary>
        private class Collector : IProgramLogOut
        {
            public List<string> Texts = new List<string>();
            public void Write(ProgramLogType logType, string text)
            {
                Texts.Add(logType + ":" + text);
            }
        }

        [Fact]
        public void ProgramLogWritesAHeaderOnEveryLine()
        {
            var log = new ProgramLog();
            var collector = new Collector();
            log.OutCollection.Add(collector);
            // A single call with two lines gives one entry in which every line carries a header of
            // timestamp, thread id and calling Class#Method.
            log.Write(ProgramLogType.Error, "one\r\ntwo");
            string[] lines = collector.Texts[0].Split(new[] { Environment.NewLine }, StringSplitOptions.None);
            Assert.StartsWith("Error:", lines[0]);
            string thread = System.Threading.Thread.CurrentThread.ManagedThreadId.ToString();
            string method = "CommonsRuleTests#ProgramLogWritesAHeaderOnEveryLine";
            // The caller shows up as the test class and method, not as ProgramLog's own members.
            Assert.EndsWith(" | " + thread + " | " + method + " | one", lines[0]);
            Assert.Matches(@"^\d{4}/\d{2}/\d{2} \d{2}:\d{2}:\d{2}\.\d{3} \| " + thread + " \\| " + method + @" \| two$", lines[1]);
            // WriteSimple writes no header, uses the NotSet type and appends a line break.
            log.WriteSimple("plain");
            Assert.Equal("NotSet:plain" + Environment.NewLine, collector.Texts[1]);
            // With output off, nothing reaches the sinks, so the count stays at 2.
            log.EnableOutput = false;
            log.Write("{0}", "hidden");
            Assert.Equal(2, collector.Texts.Count);
        }

        [Fact]
        public void NavigateUrlJoinsARootPathToTheSite()
        {
            // A root-relative path keeps the scheme, host and port of the base, while an absolute
            // URL is returned as given.
            Assert.Equal("http://127.0.0.1:8080/b/c", UrlUtility.GetNavigateUrl("http://127.0.0.1:8080/a/x.html", "/b/c"));
            Assert.Equal("http://other/", UrlUtility.GetNavigateUrl("http://127.0.0.1/a", "http://other/"));
        }

        [Fact]
        public void ReplaceHonoursIgnoreCase()
        {
            // With ignoreCase true, "{Date}" matches "{date}"; with false, the text is left as it
            // is.
            Assert.Equal("Log_20261213_$1.log", StringUtility.Replace("Log_{date}_$1.log", "{Date}", "20261213", true));
            Assert.Equal("Log_{date}.log", StringUtility.Replace("Log_{date}.log", "{Date}", "x", false));
        }

        [Fact]
        public void EditorControlsLoadTheirImages()
        {
            // Construction must succeed and build its child controls: two for the grid and three
            // for the selector.
            using (var grid = new EditGrid())
            using (var selector = new FolderSelector())
            {
                Assert.Equal(2, grid.Controls.Count);
                Assert.Equal(3, selector.Controls.Count);
            }
        }
    }
}

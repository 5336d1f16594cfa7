/*
 * Tests MyLanguage against real files in a temporary folder that Dispose deletes. xUnit makes a
 * new class instance for each test, so each test gets its own m_Root. Most tests lay out language
 * files, construct MyLanguage with the Ext table and a version number, then check the bytes or
 * lines on disk and what GetString returns. The assembly attribute runs the tests one after
 * another.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using LanguageTool;
using Xunit;

// MyLanguage.ExtTerms is static and each constructor replaces it.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace LanguageTool.Tests
{
    public class MyLanguageTests : IDisposable
    {
        /// <summary>
        /// Rows are section name, English default and Hide flag; only ExtTwo has a non-empty flag,
        /// so only it gets a Hide line.
        /// </summary>
        static readonly string[,] Ext = { { "ExtOne", "Ext one", "" }, { "ExtTwo", "Ext two", "1" } };
        /// <summary>
        /// The Guid in "N" form gives each instance its own folder name.
        /// </summary>
        readonly string m_Root = Path.Combine(Path.GetTempPath(), "LanguageToolTests" + Guid.NewGuid().ToString("N"));

        public void Dispose()
        {
            // The check keeps Dispose from throwing when a test failed before any folder existed.
            if (Directory.Exists(m_Root))
                Directory.Delete(m_Root, true);
        }

        /// <summary>
        /// Splitting on "\r\n" alone keeps a final empty element when the file ends with a line
        /// break.
        /// </summary>
        static string[] Lines(string file)
        {
            return File.ReadAllText(file).Split(new string[] { "\r\n" }, StringSplitOptions.None);
        }

        /// <summary>
        /// Gives -1 when the name is not listed.
        /// </summary>
        static int IndexOf(MyLanguage lang, string name)
        {
            return Array.IndexOf(lang.GetLangList(), name);
        }

        [Fact]
        public void ConstructorCreatesFolderAndEnglishFileInTableOrder()
        {
            string dir = Path.Combine(m_Root, "lang");
            // The "lang" subfolder does not exist yet, so the constructor is expected to create
            // it.
            new MyLanguage(dir, Ext, 3);

            string file = Path.Combine(dir, "English.txt");
            byte[] bytes = File.ReadAllBytes(file);
            // FF FE is the UTF-16 little-endian byte-order mark; '[' then takes two bytes, its
            // code and a zero.
            Assert.Equal(new byte[] { 0xFF, 0xFE, (byte)'[', 0 }, bytes.Take(4).ToArray());

            // Reflection reads the private static Terms table, so the expected layout follows it
            // as it changes.
            string[,] terms = (string[,])typeof(MyLanguage).GetField("Terms", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            List<string> expected = new List<string> { "[Infor]", "Version=3" };
            // Built-in terms come before Ext, for example "[ExtTwo]", "String=Ext two", "Hide=1".
            foreach (string[,] table in new[] { terms, Ext })
            {
                for (int i = 0; i < table.GetLength(0); i++)
                {
                    expected.Add("[" + table[i, 0] + "]");
                    expected.Add("String=" + table[i, 1]);
                    if (table[i, 2] != "")
                        expected.Add("Hide=" + table[i, 2]);
                }
            }
            // Matches the empty element Lines leaves after the final line break.
            expected.Add("");
            string[] lines = Lines(file);
            Assert.Equal("[Readme]", lines[0]);
            // Only the key prefixes of the two Readme notes are checked, not their text.
            Assert.StartsWith("1=", lines[1]);
            Assert.StartsWith("2=", lines[2]);
            Assert.Equal(expected, lines.Skip(3));
        }

        [Fact]
        public void RefreshKeepsTranslationsAndSkipsCurrentFiles()
        {
            Directory.CreateDirectory(m_Root);
            string german = Path.Combine(m_Root, "German.txt");
            File.WriteAllText(german, "[Infor]\r\nVersion=1\r\n[OK]\r\nString=Gut\r\n[AddTemplateMsg]\r\nString=Vorlage\r\nHide=0\r\n", Encoding.Unicode);
            new MyLanguage(m_Root, Ext, 1);

            // The German file claims version 1 and the folder is now opened at version 2, so it is
            // expected to be refreshed: its translation stays, a missing term such as Cancel gets
            // the English default, and its own Hide=0 is kept.
            MyLanguage lang = new MyLanguage(m_Root, Ext, 2);
            lang.SetLanguage(IndexOf(lang, "German"));
            Assert.Equal("Gut", lang.GetString("OK"));
            Assert.Equal("Cancel", lang.GetString("Cancel"));
            Assert.Equal("Ext two", lang.GetString("ExtTwo"));
            string[] lines = Lines(german);
            Assert.Equal("Hide=0", lines[Array.IndexOf(lines, "[AddTemplateMsg]") + 2]);
            // The Readme notes hold an '=' of their own; a refresh must find them, not add them again.
            Assert.Equal(1, Lines(Path.Combine(m_Root, "English.txt")).Count(l => l.StartsWith("2=")));

            // Opening again at the same version must leave every byte of a current file untouched.
            byte[] before = File.ReadAllBytes(german);
            new MyLanguage(m_Root, Ext, 2);
            Assert.Equal(before, File.ReadAllBytes(german));
        }

        [Fact]
        public void DebugFolderIsRewrittenAtCurrentVersion()
        {
            string dir = Path.Combine(m_Root, "Debug");
            Directory.CreateDirectory(dir);
            // The file claims the current version 5, yet ExtOne is expected to be filled in
            // because the folder is named Debug.
            File.WriteAllText(Path.Combine(dir, "German.txt"), "[Infor]\r\nVersion=5\r\n");
            MyLanguage lang = new MyLanguage(dir, Ext, 5);
            lang.SetLanguage(IndexOf(lang, "German"));
            Assert.Equal("Ext one", lang.GetString("ExtOne"));
        }

        [Fact]
        public void GetLangListPutsDefaultLanguagesFirst()
        {
            Directory.CreateDirectory(m_Root);
            // The files are empty; only the grouping is checked, with the first three in any
            // order.
            foreach (string name in new[] { "Aaa", "German", "TraditionalChinese", "SimplifiedChinese" })
                File.WriteAllText(Path.Combine(m_Root, name + ".txt"), "");
            string[] list = new MyLanguage(m_Root, Ext, 1).GetLangList();
            Assert.Equal(new[] { "English", "SimplifiedChinese", "TraditionalChinese" }, list.Take(3).OrderBy(n => n));
            Assert.Equal(new[] { "Aaa", "German" }, list.Skip(3).OrderBy(n => n));
        }

        [Fact]
        public void SetLanguageSelectsAndGetStringReads()
        {
            Directory.CreateDirectory(m_Root);
            string german = Path.Combine(m_Root, "German.txt");
            File.WriteAllText(german, "[OK]\r\nString=Gut\r\n", Encoding.Unicode);
            MyLanguage lang = new MyLanguage(m_Root, Ext, 1);
            // No language is selected yet, so a known term reads as "".
            Assert.Equal("", lang.GetString("OK"));

            int index = IndexOf(lang, "German");
            lang.SetLanguage(index);
            Assert.Equal("Gut", lang.GetString("OK"));
            // 99 is past the end of the list, and reads then return the built-in English text.
            lang.SetLanguage(99);
            Assert.Equal("OK", lang.GetString("OK"));
            Assert.Equal("When __= true", lang.GetString("WhenDV="));

            lang.SetLanguage(index);
            File.WriteAllText(german, File.ReadAllText(german).Replace("String=Gut", "String=Sehr gut"), Encoding.Unicode);
            // Selecting the same index again keeps the strings already loaded; the true argument
            // forces a reread.
            lang.SetLanguage(index);
            Assert.Equal("Gut", lang.GetString("OK"));
            lang.SetLanguage(index, true);
            Assert.Equal("Sehr gut", lang.GetString("OK"));
        }

        [Fact]
        public void SaveReadMeFileWritesGuideWithProduct()
        {
            MyLanguage lang = new MyLanguage(m_Root, Ext, 1);
            string guide = Path.Combine(m_Root, "guide");
            Directory.CreateDirectory(guide);
            lang.SaveReadMeFile(guide, "Recorder X");
            // The file is released: it opens with no sharing at all.
            using (new FileStream(Path.Combine(guide, "Description.txt"), FileMode.Open, FileAccess.ReadWrite, FileShare.None)) { }
            // The file is read only after it opened unshared above.
            string[] lines = Lines(Path.Combine(guide, "Description.txt"));
            Assert.Equal("Please follow the steps below for maintaining languages:", lines[0]);
            Assert.Contains("How to update language files of Recorder X:", lines);
        }

        [Fact]
        public void NullExtTermsIsAccepted()
        {
            // With no extension table the built-in terms still resolve and an extension name reads
            // as "".
            MyLanguage lang = new MyLanguage(m_Root, null, 1);
            lang.SetLanguage(0);
            Assert.Equal("Cancel", lang.GetString("Cancel"));
            Assert.Equal("", lang.GetString("ExtOne"));
        }

        [Fact]
        public void Utf8FileWithoutBomAndOtherCaseReadsRight()
        {
            Directory.CreateDirectory(m_Root);
            // A UTF-8 file without a byte-order mark and with lowercase names must read correctly,
            // and the refresh must not add a second OK section.
            File.WriteAllText(Path.Combine(m_Root, "German.txt"), "[infor]\r\nversion=1\r\n[ok]\r\nstring=Größe ändern\r\n", new UTF8Encoding(false));
            MyLanguage lang = new MyLanguage(m_Root, Ext, 2);
            lang.SetLanguage(IndexOf(lang, "German"));
            Assert.Equal("Größe ändern", lang.GetString("OK"));
            Assert.Equal(1, Lines(Path.Combine(m_Root, "German.txt")).Count(l => string.Compare(l, "[OK]", true) == 0));
        }
    }
}

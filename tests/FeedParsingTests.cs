/*
 * Tests for the feed parsers (UpdateInfo, FullUpdateInfo, Package) and the MD5 and XML file
 * utilities. The tests run against the example feed files in the "feed" folder next to the test
 * assembly, and against temporary files each test writes. Each test builds or parses objects and
 * then checks parsed values, clone independence, version-matching rules, the HTML what's-new text,
 * how malformed XML is tolerated, and save/load round trips. Tests that create temporary files
 * delete them when they finish.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using SmartUpdate.Common.UpdateConfig;
using SmartUpdate.Common.Utility;
using Xunit;

namespace SmartUpdate.Tests
{
    /// <summary>
    /// The update-feed parsers and utilities of SmartUpdate.Common.
    /// </summary>
    public class FeedParsingTests
    {
        /// <summary>
        /// Resolved against the assembly's base directory, so the tests don't depend on the working
        /// directory.
        /// </summary>
        private static readonly string feed = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "feed");

        [Fact]
        public void ParsesAndClonesTheExampleFeed()
        {
            UpdateInfo patch = UpdateInfo.Parse(Path.Combine(feed, "patch.xml"));
            FullUpdateInfo full = FullUpdateInfo.Parse(Path.Combine(feed, "full.xml"));

            Assert.Equal("1.1.0", patch.Version);
            Package package = Assert.Single(patch.Packages);
            Assert.Equal(UpdateMode.AutoNotify, package.Mode);
            Assert.Equal(98424, package.Size);
            // The test expects the Verify code in patch.xml to equal the MD5 of the zip in the
            // same folder.
            Assert.True(package.IsIntact(FileSecurityUtility.GetMD5HashFromFile(Path.Combine(feed, "PatchFile_1.1.0.zip"))));
            // Relies on full.xml naming a version newer than 1.0.0 and a reminding entry written
            // exactly "1.0.0" (see the next test for both conditions).
            Assert.True(full.HasNewestVersion("1.0.0"));

            // Editing a package of the clone must leave the original's package unchanged, so Clone
            // is expected not to share package objects.
            UpdateInfo copy = (UpdateInfo)patch.Clone();
            copy.Packages[0].URL = "changed";
            // The parsed URL still holds the fixed address written in the file; FeedServer
            // rewrites it only in what it serves.
            Assert.Equal("http://127.0.0.1:8000/PatchFile_1.1.0.zip", patch.Packages[0].URL);
            FullUpdateInfo fullCopy = (FullUpdateInfo)full.Clone();
            fullCopy.Packages[0].WhatsNew = "changed";
            Assert.Equal("First public release", full.Packages[0].WhatsNew);
        }

        [Fact]
        public void HasNewestVersionNeedsANewerVersionAndARemindingEntryForTheCurrentOne()
        {
            // The 1.0 entry keeps the default RemindUpdate; the 1.5 entry turns it off.
            FullUpdateInfo info = new FullUpdateInfo
            {
                NewestVersion = "2.0",
                Packages = new List<FullPackage>
                {
                    new FullPackage { Version = "1.0", WhatsNew = "a" },
                    new FullPackage { Version = "1.5", WhatsNew = "b", RemindUpdate = false },
                }
            };

            // True: 2.0 is newer and the 1.0 entry reminds.
            Assert.True(info.HasNewestVersion("1.0"));
            // Entries are matched by their written version: no entry is written "1.0.0".
            Assert.False(info.HasNewestVersion("1.0.0"));
            // The 1.5 entry exists but has RemindUpdate false.
            Assert.False(info.HasNewestVersion("1.5"));
            Assert.False(info.HasNewestVersion("2.0"));
            // An empty version gives false, while a non-numeric one (next line) is expected to
            // throw.
            Assert.False(info.HasNewestVersion(""));
            Assert.Throws<ArgumentException>(() => info.HasNewestVersion("x"));
            // A null package list gives false rather than an exception.
            info.Packages = null;
            Assert.False(info.HasNewestVersion("1.0"));
        }

        [Fact]
        public void GetWhatsNewListsOnlyNewerVersionsLineByLine()
        {
            FullUpdateInfo info = FullUpdateInfo.Parse(Path.Combine(feed, "full.xml"));

            // Arguments are the current version, then the heading for several newer versions, for
            // one newer version, a news heading, and the word put before each version.
            string one = info.GetWhatsNew("1.0.0", "MANY", "ONE", "NEWS", "Version");
            string many = info.GetWhatsNew("0.9.0", "MANY", "ONE", "NEWS", "Version");

            // Exactly one version is newer than 1.0.0, so the ONE heading is used; each line of
            // that version's notes becomes an <li>.
            Assert.Equal("<h5><b>ONE</b></h5><h5><b>NEWS</b></h5><h5>Version 1.1.0:</h5><li>New export dialog</li><li>Update checks in the background</li>", one);
            Assert.StartsWith("<h5><b>MANY</b></h5>", many);
            Assert.Contains("<h5>Version 1.0.0:</h5>", many);
            // Versions equal to the current one are left out.
            Assert.DoesNotContain("0.9.0", many);
            // A default-constructed info with no packages yields an empty string, not null.
            Assert.Equal(string.Empty, new FullUpdateInfo().GetWhatsNew("1.0", "MANY", "ONE", "NEWS", "Version"));
        }

        [Fact]
        public void ParsersDropOrKeepBrokenEntriesAsTheyDocument()
        {
            string file = Path.GetTempFileName();
            File.WriteAllText(file, "<F><NewestVersion>2.0</NewestVersion><Packages><P><Version>1.0</Version></P><P><Version>1.1</Version><WhatsNew>x</WhatsNew></P></Packages></F>");
            // The first package has no WhatsNew, so the full-feed parser drops it.
            Assert.Equal("1.1", Assert.Single(FullUpdateInfo.Parse(file).Packages).Version);

            File.WriteAllText(file, "<U><Version>2.0</Version><Packages><P><URL>u</URL><Size>big</Size><Verify>v</Verify></P><!-- c --><P><Mode>silent</Mode></P></Packages><Name>late</Name></U>");
            UpdateInfo info = UpdateInfo.Parse(file);
            // Three packages from two <P> elements: the comment node also counts as an entry.
            Assert.Equal(3, info.Packages.Count);
            Assert.Equal("u", info.Packages[0].URL);
            // The non-numeric Size keeps the URL read before it, but Verify, which comes after it,
            // is expected to be null.
            Assert.Null(info.Packages[0].Verify);
            // Mode text matches case-insensitively: "silent" parses to Silent.
            Assert.Equal(UpdateMode.Silent, info.Packages[2].Mode);
            // Name after the package list is still read.
            Assert.Equal("late", info.Name);

            File.WriteAllText(file, "<U><Version>2.0</Version><SupportOS>linux</SupportOS><Name>lost</Name></U>");
            info = UpdateInfo.Parse(file);
            Assert.Equal("2.0", info.Version);
            // An unknown SupportOS value stops the reading of later elements; Version, read before
            // it, is kept.
            Assert.Null(info.Name);

            File.WriteAllText(file, string.Empty);
            // Empty and missing files give default objects instead of exceptions, as does a null
            // node for Package.Parse.
            Assert.Null(UpdateInfo.Parse(file).Version);
            Assert.Null(FullUpdateInfo.Parse(file + ".missing").NewestVersion);
            Assert.Null(Package.Parse(null).URL);
            File.Delete(file);
        }

        [Fact]
        public void IsIntactComparesTheWholeCodeOrdinally()
        {
            // The third constructor argument is the verify code "abc".
            Package package = new Package("1.0", "u", "abc", 1, UpdateMode.None, false);

            Assert.True(package.IsIntact("abc"));
            // Comparison is ordinal and case-sensitive, and empty or null never matches.
            Assert.False(package.IsIntact("ABC"));
            Assert.False(package.IsIntact(""));
            Assert.False(package.IsIntact(null));
            // A package without a stored code throws on comparison rather than returning false.
            Assert.Throws<NullReferenceException>(() => new Package().IsIntact("abc"));
        }

        [Fact]
        public void Md5AndXmlUtilityWorkOnRealFiles()
        {
            string file = Path.GetTempFileName();
            File.WriteAllText(file, "abc");
            // Lower-case hexadecimal, 32 characters.
            Assert.Equal("900150983cd24fb0d6963f7d28e17f72", FileSecurityUtility.GetMD5HashFromFile(file));

            Assert.True(XmlUtility.Save(file, new Package("1.0", "u", "v", 7, UpdateMode.ManualNotify, true)));
            Package loaded = XmlUtility.Load<Package>(file);
            // Saving to a directory path returns false instead of throwing.
            Assert.False(XmlUtility.Save(Path.GetTempPath(), loaded));
            Assert.Equal(7, loaded.Size);
            Assert.Equal(UpdateMode.ManualNotify, loaded.Mode);
            File.WriteAllText(file, "<broken");
            // Unreadable XML loads as a default object, not null.
            Assert.Null(XmlUtility.Load<Package>(file).URL);
            File.Delete(file);
            // Hashing a file that no longer exists throws FileNotFoundException.
            Assert.Throws<FileNotFoundException>(() => FileSecurityUtility.GetMD5HashFromFile(file));
        }
    }
}

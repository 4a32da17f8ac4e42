/*
 * Holds the full-package update manifest: the newest version, the full download URL and a list of
 * FullPackage entries. The static Parse loads it from an XML file, building the object from the
 * root element's children and handing each child of Packages to FullPackage.Parse.
 * HasNewestVersion and GetWhatsNew then compare the caller's version string against these entries.
 * The first decides whether to prompt for an update and the second builds an HTML changelog. Clone
 * returns a copy whose package list is rebuilt from per-item clones.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml;

namespace SmartUpdate.Common.UpdateConfig
{
    public class FullUpdateInfo: ICloneable
    {
        #region 属性

        //最新版本
        public string NewestVersion { get; set; }
        //完整包下载地址
        public string FullPackageUrl { get; set; }
        //补丁包信息
        public List<FullPackage> Packages { get; set; }
        #endregion

        #region 方法
        /// <summary>
        /// 是否有新的版本可以下载
        /// </summary>
        /// <param name="appVersion">当前软件版本号</param>
        /// <returns>true:有新版本可以下载/false:没有新版本可以下载</returns>
        public bool HasNewestVersion(string appVersion)
        {
            // Any empty input means no update. Malformed version strings are not caught here and
            // surface as exceptions from the Version constructor.
            if (string.IsNullOrEmpty(appVersion))
            {
                return false;
            }

            if (string.IsNullOrEmpty(NewestVersion))
            {
                return false;
            }

            Version updateVersion = new Version(NewestVersion);

            // An equal or older server version stops here; Version compares numerically, so 1.10
            // counts as newer than 1.9.
            if (updateVersion.CompareTo(new Version(appVersion)) <= 0)
            {
                return false;
            }

            if (Packages != null)
            {
                // The prompt flag comes from the entry whose Version string equals appVersion
                // exactly, so "2.0" does not match an entry written "2.0.0". With no match the
                // result is false even when a newer version exists. Example: NewestVersion 2.1,
                // appVersion 2.0 and an entry 2.0 with RemindUpdate true gives true.
                FullPackage package = Packages.Find(item => item.Version == appVersion);
                if (package != null && package.RemindUpdate)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// 获取当前版本与新版本间的差异信息
        /// </summary>
        /// <param name="appVersion">当前版本号</param>
        public string GetWhatsNew(string appVersion, string multiVersionInfo, string oneVersionInfo, string whatsNewInfo, string versionInfo)
        {
            // The result is empty only when Packages is null. Otherwise both headings are produced
            // even if no entry is newer.
            if (Packages != null)
            {
                StringBuilder whatsNew = new StringBuilder();
                whatsNew.Append(string.Format("<h5><b>{0:s}</b></h5>", whatsNewInfo));
                int versionCount = 0;
                for (int i = 0, howMuch =Packages.Count; i < howMuch; i++)
                {
                    FullPackage package = Packages[i];
                    // Entries are emitted in list order, not sorted, and only those strictly newer
                    // than appVersion; each line of WhatsNew becomes one list item.
                    if (new Version(package.Version).CompareTo(new Version(appVersion)) > 0)
                    {
                        string strBullets = string.Empty;
                        string[] bullets = package.WhatsNew.Split('\n');

                        whatsNew.Append(string.Format("<h5>{0:s} {1:s}:</h5>", versionInfo, package.Version));
                        foreach (string bullet in bullets)
                        {
                            strBullets += string.Format("<li>{0:s}</li>", bullet);
                        }

                        whatsNew.Append(strBullets);
                        versionCount++;
                    }
                }
                // The leading heading uses multiVersionInfo only for two or more newer entries,
                // and oneVersionInfo for zero or one. Example: appVersion 1.0 with entries 1.1 and
                // 1.2 counts 2 and picks multiVersionInfo.
                return string.Format("<h5><b>{0:s}</b></h5>", versionCount > 1 ? multiVersionInfo : oneVersionInfo) + whatsNew.ToString();
            }

            return string.Empty;
        }

        public object Clone()
        {
            FullUpdateInfo updateInfo = new FullUpdateInfo();
            updateInfo.NewestVersion = this.NewestVersion;
            updateInfo.FullPackageUrl = this.FullPackageUrl;
            // The copy always gets a non-null list, which is empty when the source has none.
            updateInfo.Packages = new List<FullPackage>();
            if (Packages != null)
            {
                foreach (var package in Packages)
                {
                    updateInfo.Packages.Add(package.Clone() as FullPackage);
                }
            }
            return updateInfo;
        }

        /// <summary>
        /// 将XML文件反序列化成对象
        /// </summary>
        public static FullUpdateInfo Parse(string xmlFile)
        {
            FullUpdateInfo updateInfo = new FullUpdateInfo();
            // Any load or parse failure is swallowed, so the caller gets whatever fields were set
            // before the error, or a blank object.
            try
            {
                XmlDocument xmlDocument = new XmlDocument();
                // With XmlResolver set to null, XmlDocument does not fetch external resources such
                // as a referenced DTD.
                xmlDocument.XmlResolver = null; //去除DTD
                xmlDocument.Load(xmlFile);
                XmlNode rootNode = xmlDocument.DocumentElement;
                updateInfo.Parse(rootNode);
            }
            catch (Exception)
            {
            }
            return updateInfo;
        }

        private void Parse(XmlNode xmlNode)
        {
            // Only direct children of the root are read, matched by exact, case-sensitive name.
            // Unknown elements are ignored and a repeated element overwrites the earlier value.
            foreach (XmlNode childNode in xmlNode.ChildNodes)
            {
                switch (childNode.Name)
                {
                    case "NewestVersion":
                        NewestVersion = childNode.InnerText;
                        break;
                    case "FullPackageUrl":
                        FullPackageUrl = childNode.InnerText;
                        break;
                    case "Packages":
                        // Each Packages element replaces the list, and null results from
                        // FullPackage.Parse are dropped.
                        Packages = new List<FullPackage>();
                        foreach (XmlNode node in childNode.ChildNodes)
                        {
                            FullPackage package = FullPackage.Parse(node);
                            if (package != null)
                            {
                                Packages.Add(package);
                            }
                        }
                        break;
                }
            }
        }
        #endregion

    }
}

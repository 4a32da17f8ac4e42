/*
 * Defines the supported platforms, the update modes and the patch-update manifest read from an XML
 * file. Parse checks that the file exists and is non-empty, then loads it with external resolution
 * off. It reads the product name, version, build ID, publish date, platform and a list of Package
 * entries from the root's children. Clone copies the scalar fields and clones each package.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;

namespace SmartUpdate.Common.UpdateConfig
{
    /// <summary>
    /// Window, being zero, is what SupportOS keeps when the file has no SupportOS element.
    /// </summary>
    public enum SupportOS { Window = 0, mac, }
    /// <summary>
    /// None, being zero, is what a Package holds when its XML has no Mode element.
    /// </summary>
    public enum UpdateMode { None = 0, AutoNotify, ManualNotify, Silent, }

    public class UpdateInfo : System.ICloneable
    {
        #region 属性
        //运行环境
        public SupportOS SupportOS { get; set; }
        //产品
        public string Name { get; set; }
        //新版本
        public string Version { get; set; }
        //新版本发送唯一标识（日期）
        public string BuildID { get; set; }
        //新版本发布日期
        public string PubDate { get; set; }
        //补丁包信息
        public List<Package> Packages { get; set; }
        #endregion

        #region 方法
        /// <summary>
        /// 将XML文件反序列化成对象
        /// </summary>
        public static UpdateInfo Parse(string xmlFile)
        {
            UpdateInfo updateInfo = new UpdateInfo();
            // A missing or zero-length file skips loading and yields null strings, the Window
            // platform and null Packages. Parse errors are swallowed in the same way, keeping
            // fields set before the failure.
            if (File.Exists(xmlFile) && new FileInfo(xmlFile).Length > 0)
            {
                try
                {
                    XmlDocument xmlDocument = new XmlDocument();
                    xmlDocument.XmlResolver = null; //去除DTD
                    xmlDocument.Load(xmlFile);
                    XmlNode rootNode = xmlDocument.DocumentElement;
                    updateInfo.Parse(rootNode);
                }
                catch (Exception)
                {
                }
            }
            return updateInfo;
        }

        private void Parse(XmlNode xmlNode)
        {
            if (xmlNode == null)
            {
                // A null root throws, and the public Parse catches it, leaving the object blank.
                throw new XmlException("XMLNode is null!");
            }

            foreach (XmlNode childNode in xmlNode.ChildNodes)
            {
                switch (childNode.Name)
                {
                    case "SupportOS":
                        // Matching ignores case, so "MAC" gives mac. Unknown text throws and stops
                        // the reading of the remaining children.
                        this.SupportOS = (SupportOS)Enum.Parse(typeof(SupportOS), childNode.InnerText, true);
                        break;
                    case "Name":
                        Name = childNode.InnerText;
                        break;
                    case "Version":
                        Version = childNode.InnerText;
                        break;
                    case "BuildID":
                        BuildID = childNode.InnerText;
                        break;
                    case "PubDate":
                        PubDate = childNode.InnerText;
                        break;
                    case "Packages":
                        ParsePackages(childNode);
                        break;
                }
            }
        }

        private void ParsePackages(XmlNode xmlNode)
        {
            // Each Packages element replaces the list. Every child node yields an entry because
            // Package.Parse never returns null, so a malformed child becomes a partly filled
            // package rather than being skipped.
            Packages = new List<Package>();

            //将所有节点解析为package
            foreach (XmlNode childNode in xmlNode.ChildNodes)
            {
                Packages.Add(Package.Parse(childNode));
            }
        }

        //复制一个对象内容
        public object Clone()
        {
            UpdateInfo updateInfo = new UpdateInfo();
            updateInfo.BuildID = this.BuildID;
            updateInfo.Name = this.Name;
            updateInfo.PubDate = this.PubDate;
            updateInfo.SupportOS = this.SupportOS;
            updateInfo.Version = this.Version;
            // The copy always gets a non-null list, which is empty when the source has none.
            updateInfo.Packages = new List<Package>();
            if (Packages != null)
            {
                foreach (var package in Packages)
                {
                    updateInfo.Packages.Add((Package)package.Clone());
                }
            }
            return updateInfo;
        }
        #endregion
    }
}

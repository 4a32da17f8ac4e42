/*
 * Describes one patch package of an update configuration: the version it applies to, its download
 * URL, its verification string, its size, its update mode and whether it is a full package. Parse
 * fills a new instance from the child elements of an XML node. Clone copies all six fields into a
 * new instance. IsIntact compares a supplied verification code against the stored one.
 */
using System;
using System.Xml;

namespace SmartUpdate.Common.UpdateConfig
{
    public class Package : System.ICloneable
    {
        private string compatibleVersion;
        private string url;
        private string verify;
        private long size;
        private UpdateMode mode;
        private bool fullPackage;

        /// <summary>
        /// Leaves the strings null, size 0, mode None and fullPackage false until set.
        /// </summary>
        public Package()
        {
        }

        public Package(string compatibleVersion, string url, string verify, long size, UpdateMode mode, bool fullPackage)
        {
            this.compatibleVersion = compatibleVersion;
            this.url = url;
            this.verify = verify;
            this.size = size;
            this.mode = mode;
            this.fullPackage = fullPackage;
        }

        /// <summary>
        /// 兼容版本
        /// </summary>
        public string CompatibleVersion
        {
            get
            {
                return this.compatibleVersion;
            }

            // The inequality check only skips redundant writes. Each setter ends with the field
            // equal to value, as a plain assignment would.
            set
            {
                if (this.compatibleVersion != value)
                {
                    this.compatibleVersion = value;
                }
            }
        }

        /// <summary>
        /// 补丁包URL
        /// </summary>
        public string URL
        {
            get
            {
                return this.url;
            }

            set
            {
                if (this.url != value)
                {
                    this.url = value;
                }
            }
        }

        /// <summary>
        /// 补丁包校验数据
        /// </summary>
        public string Verify
        {
            get
            {
                return this.verify;
            }

            set
            {
                if (this.verify != value)
                {
                    this.verify = value;
                }
            }
        }

        /// <summary>
        /// 补丁包大小
        /// </summary>
        public long Size
        {
            get
            {
                return this.size;
            }

            set
            {
                if (this.size != value)
                {
                    this.size = value;
                }
            }
        }

        /// <summary>
        /// 更新方式
        /// </summary>
        public UpdateMode Mode
        {
            get
            {
                return this.mode;
            }

            set
            {
                if (this.mode != value)
                {
                    this.mode = value;
                }
            }
        }

        /// <summary>
        /// 是否为完整包更新配置文件
        /// </summary>
        public bool FullPackage
        {
            get
            {
                return this.fullPackage;
            }

            set
            {
                if (this.fullPackage != value)
                {
                    this.fullPackage = value;
                }
            }
        }

        /// <summary>
        /// 解析Package
        /// </summary>
        /// <param name="xmlNode">xml节点</param>
        /// <returns>Package对象</returns>
        public static Package Parse(XmlNode xmlNode)
        {
            // Never returns null. A failure is swallowed and the package keeps the fields parsed
            // before it, so a bad Size leaves later elements unread while earlier ones stay set.
            Package package = new Package();
            try
            {
                package.ParseData(xmlNode);
            }
            catch (Exception)
            {
            }
            return package;
        }

        private void ParseData(XmlNode xmlNode)
        {
            // A null node raises an exception so that Parse catches it and returns a blank
            // package.
            if (xmlNode == null)
            {
                throw new XmlException("XMLNode is null!");
            }

            foreach (XmlNode childNode in xmlNode.ChildNodes)
            {
                switch (childNode.Name)
                {
                    case "CompatibleVersion":
                        this.CompatibleVersion = childNode.InnerText;
                        break;
                    case "URL":
                        this.URL = childNode.InnerText;
                        break;
                    case "Verify":
                        this.Verify = childNode.InnerText;
                        break;
                    case "Size":
                        // Size must be integer text. A value such as "1.5" or an empty element
                        // throws, which ends parsing of this node.
                        this.Size = long.Parse(childNode.InnerText);
                        break;
                    case "Mode":
                        // Mode is matched ignoring case, so "silent" gives Silent; Enum.Parse also
                        // accepts numeric text such as "3".
                        this.Mode = (UpdateMode)Enum.Parse(typeof(UpdateMode), childNode.InnerText, true);
                        break;
                    case "FullPackage":
                        // bool.Parse accepts "true" or "false" in any case, and text such as "1"
                        // throws.
                        this.FullPackage = bool.Parse(childNode.InnerText);
                        break;
                }
            }
        }

        public object Clone()
        {
            // Strings are immutable, so copying their references gives a copy unaffected by later
            // changes to this instance.
            return new Package(this.compatibleVersion, this.url, this.verify, this.size, this.mode, this.fullPackage);
        }

        /// <summary>
        /// 校验补丁包是否正确
        /// </summary>
        /// <returns>true:补丁包完好/ false:补丁包不完好</returns>
        public bool IsIntact(string verifyCode)
        {
            // Only a non-empty code that equals Verify exactly, by case-sensitive ordinal
            // comparison, counts as intact. Verify must be set whenever a non-empty code is
            // passed, because Equals is called on it.
            if (!string.IsNullOrEmpty(verifyCode) && this.Verify.Equals(verifyCode))
            {
                return true;
            }

            return false;
        }
    }
}

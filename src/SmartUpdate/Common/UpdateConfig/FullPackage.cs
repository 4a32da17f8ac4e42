/*
 * Holds one full-package entry of the update configuration: a version, its release notes, and
 * whether to remind the user, which defaults to true. Parse fills an instance from an XML node's
 * child elements, and Clone copies all three values.
 */
using System;
using System.Xml;

namespace SmartUpdate.Common.UpdateConfig
{
    public class FullPackage : ICloneable
    {
        public FullPackage()
        {
            this.RemindUpdate = true;
        }
        /// <summary>
        /// Version
        /// </summary>
        public string Version { get; set; }
        /// <summary>
        /// WhatsNew
        /// </summary>
        public string WhatsNew { get; set; }

        public bool RemindUpdate { get; set; }

        public object Clone()
        {
            return new FullPackage() { Version = this.Version, WhatsNew = this.WhatsNew, RemindUpdate = this.RemindUpdate };
        }
        public static FullPackage Parse(XmlNode node)
        {
            FullPackage package = new FullPackage();
            foreach (XmlNode childNode in node.ChildNodes)
            {
                switch (childNode.Name)
                {
                    case "Version": package.Version = childNode.InnerText; break;
                    case "WhatsNew": package.WhatsNew = childNode.InnerText; break;
                    // Boolean.Parse accepts only true or false, ignoring case and surrounding
                    // whitespace; any other text throws FormatException out of Parse.
                    case "RemindUpdate": package.RemindUpdate = Boolean.Parse(childNode.InnerText); break;
                }
            }
           
            // Missing or empty Version or WhatsNew yields null, so callers must check the result.
            if (string.IsNullOrEmpty(package.Version) || string.IsNullOrEmpty(package.WhatsNew))
            {
                return null;
            }
            return package;
        }
    }


}

/*
 * Each call loads the config file afresh, finds the appSettings add element whose key attribute
 * matches, and reads or writes that element's value attribute. A write saves the whole file before
 * it returns, so no document is kept between calls. Whitespace is preserved on load so that a save
 * keeps the file's layout. A missing file throws from Load. A write of a new key also throws when
 * the file has no /configuration/appSettings element, because SelectSingleNode then gives null.
 */
using System.IO;
using System.Xml;

namespace Common
{
    /// <summary>
    /// Reads and writes the appSettings of a DLL's own config file, dllPath/dllFile + ".config".
    /// </summary>
    public static class Util
    {
        /// <summary>Null when the file has no such setting.</summary>
        public static string GetConfigSetting(string key, string dllPath, string dllFile)
        {
            XmlDocument config = Load(dllPath, dllFile);
            XmlElement setting = Find(config, key);
            return setting == null ? null : setting.GetAttribute("value");
        }

        public static void SetConfigSetting(string key, string value, string dllPath, string dllFile)
        {
            XmlDocument config = Load(dllPath, dllFile);
            XmlElement setting = Find(config, key);
            if (setting == null)
            {
                // A key that is not yet present becomes a new add element at the end of
                // appSettings, and the value is set on it below.
                setting = config.CreateElement("add");
                setting.SetAttribute("key", key);
                config.SelectSingleNode("/configuration/appSettings").AppendChild(setting);
            }
            setting.SetAttribute("value", value);
            config.Save(FileName(dllPath, dllFile));
        }

        /// <summary>
        /// The token server's address: the config keeps it in the STSServer and STSPort settings.
        /// </summary>
        public static void SetConfigSTS(string stsServer, string stsPort, string dllPath, string dllFile)
        {
            SetConfigSetting("STSServer", stsServer, dllPath, dllFile);
            SetConfigSetting("STSPort", stsPort, dllPath, dllFile);
        }

        private static string FileName(string dllPath, string dllFile)
        {
            return Path.Combine(dllPath, dllFile + ".config");
        }

        private static XmlDocument Load(string dllPath, string dllFile)
        {
            XmlDocument config = new XmlDocument();
            config.PreserveWhitespace = true;
            config.Load(FileName(dllPath, dllFile));
            return config;
        }

        private static XmlElement Find(XmlDocument config, string key)
        {
            // Keys compare case-sensitively, and the first match wins. If two add elements share a
            // key, reads and writes both use the earlier one and never touch the later one.
            foreach (XmlElement setting in config.SelectNodes("/configuration/appSettings/add"))
                if (setting.GetAttribute("key") == key) return setting;
            return null;
        }
    }
}

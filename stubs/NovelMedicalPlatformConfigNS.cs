// Stand-in for the scanner maker's platform configuration service: reads the configuration tree
// from NovelMedicalPlatformConfig.xml beside the program and looks values up by path (A\B\C).
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace NovelMedicalPlatformConfigNS
{
    public class NovelMedicalPlatformConfig
    {
        private static NovelMedicalPlatformConfig instance;
        private readonly XElement root;

        private NovelMedicalPlatformConfig(string file)
        {
            root = XDocument.Load(file).Root;
        }

        public static NovelMedicalPlatformConfig Instance()
        {
            if (instance == null)
            {
                instance = new NovelMedicalPlatformConfig(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "NovelMedicalPlatformConfig.xml"));
            }
            return instance;
        }

        /// <summary>
        /// The element at a path such as SystemConfig\ScanConfig\TableHeight, or null.
        /// </summary>
        private XElement Find(string path)
        {
            string[] names = path.Split('\\');
            if (root.Name.LocalName != names[0])
            {
                return null;
            }
            XElement element = root;
            foreach (string name in names.Skip(1))
            {
                element = element?.Element(name);
            }
            return element;
        }

        public string GetAttributeValue(string path, string attribute)
        {
            return Find(path)?.Attribute(attribute)?.Value;
        }

        /// <summary>
        /// The Value attribute at a path, as a bool; false where the path has none.
        /// </summary>
        public bool GetConfigValueBoolean(string path)
        {
            string value = GetAttributeValue(path, "Value");
            return value != null && bool.Parse(value);
        }

        /// <summary>
        /// The Value attribute of the element at a path, or null.
        /// </summary>
        public string GetConfigValue(string path)
        {
            return GetAttributeValue(path, "Value");
        }

        /// <summary>
        /// The Value attribute of the element at a path as a number; 0 when there is none.
        /// </summary>
        public double GetConfigValueDouble(string path)
        {
            return Convert.ToDouble(GetConfigValue(path), CultureInfo.InvariantCulture);
        }
    }
}

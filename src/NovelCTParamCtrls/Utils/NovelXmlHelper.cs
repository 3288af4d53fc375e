/*
 * Reads a whole text file, returns its last 32 characters through xmlID and returns the rest as
 * the XML body.
 */
using System.IO;
using System.Text;

namespace LanbeFen.NovelCTParamCtrls.Utils
{
    public class NovelXmlHelper
    {
         public static string XmlSplit(string path,Encoding encoding,ref string xmlID)
        {
            string xmlData;
            string xmlAll = File.ReadAllText(path, encoding);
            // A file shorter than 32 characters makes Substring throw ArgumentOutOfRangeException.
            xmlData = xmlAll.Substring(0, xmlAll.Length - 32);
            xmlID = xmlAll.Substring(xmlAll.Length - 32); 
            return xmlData;
        }
    }
}

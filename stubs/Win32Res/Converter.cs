// Stands in for the Win32Res library's Converter: ToXml reads the Win32 resources of an executable
// (the PE resource directory) into <resources><type id=".."><res id=".."><lang id="..">base64 data
// </lang></res></type></resources>. Ids are numbers, or names as stored. An executable with no
// resource directory gives <resources/>.
using System;
using System.IO;
using System.Text;
using System.Xml;

namespace Win32Res {
    public static class Converter {
        public static string ToXml(string exePath) {
            byte[] pe = File.ReadAllBytes(exePath);
            XmlDocument doc = new XmlDocument();
            XmlElement root = doc.CreateElement("resources");
            doc.AppendChild(root);
            int header = BitConverter.ToInt32(pe, 0x3C);
            int sections = BitConverter.ToUInt16(pe, header + 6);
            int optional = header + 24;
            int optionalSize = BitConverter.ToUInt16(pe, header + 20);
            int directories = optional + (BitConverter.ToUInt16(pe, optional) == 0x20B ? 112 : 96);
            int resRva = BitConverter.ToInt32(pe, directories + 16);
            if (resRva != 0) {
                for (int s = optional + optionalSize; s < optional + optionalSize + sections * 40; s += 40) {
                    int va = BitConverter.ToInt32(pe, s + 12);
                    int raw = BitConverter.ToInt32(pe, s + 20);
                    if (resRva >= va && resRva < va + Math.Max(BitConverter.ToInt32(pe, s + 8), BitConverter.ToInt32(pe, s + 16))) {
                        readDirectory(pe, raw + resRva - va, 0, va - raw, root, 0);
                    }
                }
            }
            return doc.OuterXml;
        }

        // Levels 0, 1 and 2 of the directory are the resource types, the resources and their
        // languages; a language entry points at the data, given by its RVA (file offset + delta).
        private static void readDirectory(byte[] pe, int baseOffset, int dir, int delta, XmlElement parent, int level) {
            int count = BitConverter.ToUInt16(pe, baseOffset + dir + 12) + BitConverter.ToUInt16(pe, baseOffset + dir + 14);
            for (int i = 0; i < count; i++) {
                int entry = baseOffset + dir + 16 + i * 8;
                uint name = BitConverter.ToUInt32(pe, entry);
                uint target = BitConverter.ToUInt32(pe, entry + 4);
                XmlElement el = parent.OwnerDocument.CreateElement(level == 0 ? "type" : level == 1 ? "res" : "lang");
                if ((name & 0x80000000) != 0) {
                    int str = baseOffset + (int)(name & 0x7FFFFFFF);
                    el.SetAttribute("id", Encoding.Unicode.GetString(pe, str + 2, BitConverter.ToUInt16(pe, str) * 2));
                } else {
                    el.SetAttribute("id", name.ToString());
                }
                parent.AppendChild(el);
                if ((target & 0x80000000) != 0) {
                    readDirectory(pe, baseOffset, (int)(target & 0x7FFFFFFF), delta, el, level + 1);
                } else {
                    int data = baseOffset + (int)target;
                    el.InnerText = Convert.ToBase64String(pe, BitConverter.ToInt32(pe, data) - delta, BitConverter.ToInt32(pe, data + 4));
                }
            }
        }
    }
}

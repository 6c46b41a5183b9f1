// Stand-in for the ActiveX PDF signature viewer control (a renderer and a seal device in the real
// program): it reads signatures and the ID from the PDF text and shows the file's path, not its pages.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace AxBRITETORLib
{
    public class AxBRITETOR : UserControl
    {
        private static readonly Regex Signature = new Regex(@"/Type\s*/Sig\b");
        private readonly Label pathLabel = new Label { Dock = DockStyle.Fill };
        private readonly List<int> hiddenMenuItems = new List<int>();
        private readonly Dictionary<string, string> values = new Dictionary<string, string>();
        private byte[] document;
        private string text = string.Empty;

        public AxBRITETOR()
        {
            Controls.Add(pathLabel);
        }

        public int ShowDefMenu { get; set; }

        public void HideMenuItem(int item)
        {
            hiddenMenuItems.Add(item);
        }

        public void SetValue(string name, string value)
        {
            values[name] = value;
        }

        public int LoadFile(string path)
        {
            if (!File.Exists(path))
            {
                return 0;
            }
            byte[] data = File.ReadAllBytes(path);
            string content = Encoding.GetEncoding(28591).GetString(data);
            if (!content.StartsWith("%PDF"))
            {
                return 0;
            }
            document = data;
            text = content;
            pathLabel.Text = path;
            return 1;
        }

        /// <summary>The number of signature dictionaries in the document.</summary>
        public int GetNoteNum(int type)
        {
            return Signature.Matches(text).Count;
        }

        public int SaveTo(string path, string type, int flags)
        {
            if (document == null)
            {
                return 0;
            }
            File.WriteAllBytes(path, document);
            return 1;
        }

        /// <summary>The /Name string in the object of the last signature dictionary.</summary>
        public string GetCurrUserID()
        {
            MatchCollection signatures = Signature.Matches(text);
            if (signatures.Count == 0)
            {
                return string.Empty;
            }
            int at = signatures[signatures.Count - 1].Index;
            int start = Math.Max(0, text.LastIndexOf("obj", at)), end = text.IndexOf("endobj", at);
            string signature = text.Substring(start, (end < 0 ? text.Length : end) - start);
            return Regex.Match(signature, @"/Name\s*\(([^)]*)\)").Groups[1].Value;
        }

        /// <summary>The first entry of the document's /ID.</summary>
        public string GetSerialNumber()
        {
            Match id = Regex.Match(text, @"/ID\s*\[\s*(?:<([0-9A-Fa-f]*)>|\(([^)]*)\))");
            return id.Groups[1].Value + id.Groups[2].Value;
        }
    }
}

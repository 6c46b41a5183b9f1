// Stand-in for the certificate component's collection (a Windows COM library in the real program),
// over the current user's personal store.
using System.Collections.Generic;
using System.Security.Cryptography.X509Certificates;
using System.Windows.Forms;

namespace NetONEX
{
    public class CertificateCollectionXClass
    {
        private readonly List<CertificateX> certificates = new List<CertificateX>();

        /// <summary>Key-usage bits (as X509KeyUsageFlags) that a certificate must all have.</summary>
        public int CF_KeyUsage { get; set; }

        /// <summary>Kept; no effect here.</summary>
        public int OEM { get; set; }

        public string CF_Issuer_Contains { get; set; } = string.Empty;

        /// <summary>Keeps the store's certificates with a private key that pass the filters; returns their count.</summary>
        public int Load()
        {
            X509Store store = new X509Store(StoreName.My, StoreLocation.CurrentUser);
            store.Open(OpenFlags.ReadOnly);
            X509KeyUsageFlags wanted = (X509KeyUsageFlags)CF_KeyUsage;
            certificates.Clear();
            foreach (X509Certificate2 certificate in store.Certificates)
            {
                X509KeyUsageExtension usage = certificate.Extensions["2.5.29.15"] as X509KeyUsageExtension;
                if (certificate.HasPrivateKey && certificate.Issuer.Contains(CF_Issuer_Contains)
                    && (wanted == 0 || (usage != null && (usage.KeyUsages & wanted) == wanted)))
                {
                    certificates.Add(new CertificateXClass(certificate));
                }
            }
            store.Close();
            return certificates.Count;
        }

        public CertificateX GetAt(int index)
        {
            return certificates[index];
        }

        /// <summary>Lists the loaded certificates' subjects: the chosen one, or null when cancelled.</summary>
        public CertificateX SelectCertificateDialog()
        {
            using (Form dialog = new Form { Text = "选择证书", StartPosition = FormStartPosition.CenterScreen })
            {
                ListBox list = new ListBox { Dock = DockStyle.Fill };
                certificates.ForEach(certificate => list.Items.Add(certificate.Subject));
                list.SelectedIndex = 0;
                Button ok = new Button { Text = "确定", DialogResult = DialogResult.OK, Dock = DockStyle.Bottom };
                Button cancel = new Button { Text = "取消", DialogResult = DialogResult.Cancel, Dock = DockStyle.Bottom };
                dialog.Controls.AddRange(new Control[] { list, ok, cancel });
                dialog.AcceptButton = ok;
                dialog.CancelButton = cancel;
                return dialog.ShowDialog() == DialogResult.OK ? certificates[list.SelectedIndex] : null;
            }
        }
    }
}

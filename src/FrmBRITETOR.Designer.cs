namespace BRITETOR
{
    partial class FrmBRITETOR
    {
        private void InitializeComponent()
        {
            this.panel = new System.Windows.Forms.Panel();
            this.britetor = new AxBRITETORLib.AxBRITETOR();
            this.panel.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel
            // 
            this.panel.Controls.Add(this.britetor);
            this.panel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel.Name = "panel";
            // 
            // britetor
            // 
            this.britetor.Dock = System.Windows.Forms.DockStyle.Fill;
            this.britetor.Name = "britetor";
            // 
            // FrmBRITETOR
            // 
            this.ClientSize = new System.Drawing.Size(800, 600);
            this.Controls.Add(this.panel);
            this.Name = "FrmBRITETOR";
            this.panel.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        public System.Windows.Forms.Panel panel;
        public AxBRITETORLib.AxBRITETOR britetor;
    }
}

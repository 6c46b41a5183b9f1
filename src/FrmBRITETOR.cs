using System.Windows.Forms;

namespace BRITETOR
{
    /// <summary>
    /// Never shown: the host takes panel, which holds the viewer britetor, into its own window.
    /// </summary>
    public partial class FrmBRITETOR : Form
    {
        public FrmBRITETOR()
        {
            InitializeComponent();
        }
    }
}

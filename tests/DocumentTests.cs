/*
 * Checks the document side of CA through ICAInterface: a 32 by 32 icon, and Init placing one
 * viewer in Panel and keeping that panel on a second call. For signed.pdf it checks two seals, the
 * first seal's serial and signer, and a byte-identical Save; a missing file makes LoadDoc false.
 */
using System.Drawing;
using System.IO;
using System.Linq;
using AxBRITETORLib;
using BRITETOR;
using ICA;
using Xunit;

public class DocumentTests
{
    /// <summary>
    /// Calls Init first, in the same order as Program.Main, before Panel or any document member is
    /// used.
    /// </summary>
    private static ICAInterface Plugin()
    {
        ICAInterface ca = new CA();
        ca.Init();
        return ca;
    }

    [Fact]
    public void Icon_LoadsFromTheEmbeddedResource()
    {
        using (Image icon = new CA().Icon)
        {
            Assert.Equal(new Size(32, 32), icon.Size);
        }
    }

    [Fact]
    public void Init_PutsTheViewerIntoPanel_AndAgainReusesTheForm()
    {
        ICAInterface ca = Plugin();
        System.Windows.Forms.Panel panel = ca.Panel;
        Assert.Single(panel.Controls.OfType<AxBRITETOR>());
        ca.Init();
        Assert.Same(panel, ca.Panel);
    }

    [Fact]
    public void SignedPdf_LoadsCountsDescribesAndSaves()
    {
        ICAInterface ca = Plugin();
        Assert.True(ca.LoadDoc("signed.pdf"));
        Assert.Equal(2, ca.GetSealCount());
        var info = ca.GetSignInfo(0);
        Assert.Equal("8F3A61C2D4B7E90512AB34CD56EF7890", info["serial"]);
        Assert.Equal("Li Si", info["stampSinger"]);
        string copy = Path.GetTempFileName();
        Assert.True(ca.Save(copy));
        Assert.Equal(File.ReadAllBytes("signed.pdf"), File.ReadAllBytes(copy));
        File.Delete(copy);
    }

    [Fact]
    public void LoadDoc_OfAMissingFile_IsFalse()
    {
        Assert.False(Plugin().LoadDoc("missing.pdf"));
    }
}

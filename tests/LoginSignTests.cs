/*
 * Checks the login-signing side of CA against the current user's certificate store. Before any
 * import, LO_GetSignInfo is empty and LO_GetCertData throws. With only other.pfx, LO_Sign throws.
 * After hunan.pfx, the signature verifies under that certificate's public key, and the certificate
 * data and info describe it.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using BRITETOR;
using ICA;
using Xunit;

public class LoginSignTests
{
    // Puts a test certificate and its key into the current user's store, as the README does by hand.
    private static void Import(string pfx)
    {
        // Runs -add and then -importKey, so the store holds both the certificate and its private
        // key; the collection's Load skips any certificate without one.
        foreach (string action in new[] { "-add", "-importKey" })
        {
            using (Process certmgr = Process.Start(new ProcessStartInfo("certmgr", action + " -c -p test My " + pfx) { UseShellExecute = false, RedirectStandardOutput = true }))
            {
                // Reading the redirected output to its end before WaitForExit keeps certmgr from
                // blocking on a full pipe.
                certmgr.StandardOutput.ReadToEnd();
                certmgr.WaitForExit();
                Assert.Equal(0, certmgr.ExitCode);
            }
        }
    }

    [Fact]
    public void LO_Sign_TakesOnlyAHunanCertificate_AndReportsIt()
    {
        string store = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        Directory.CreateDirectory(store);
        // Points XDG_CONFIG_HOME at a new, empty directory, which the certmgr processes started
        // later inherit.
        Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", store);
        ICAInterface ca = new CA();

        Assert.Empty(ca.LO_GetSignInfo());
        Assert.Equal("获取CA证书失败，首先签名", Assert.Throws<Exception>(() => ca.LO_GetCertData()).Message);

        Import("other.pfx");
        Assert.Equal("未能从证书库中获取到证书", Assert.Throws<Exception>(() => ca.LO_Sign("login")).Message);

        Import("hunan.pfx");
        string signature = ca.LO_Sign("login 登录");
        X509Certificate2 hunan = new X509Certificate2("hunan.pfx", "test");
        Assert.True(hunan.GetRSAPublicKey().VerifyData(Encoding.UTF8.GetBytes("login 登录"), Convert.FromBase64String(signature), HashAlgorithmName.SHA1, RSASignaturePadding.Pkcs1));
        Assert.Equal(Convert.ToBase64String(hunan.RawData), ca.LO_GetCertData());
        var info = ca.LO_GetSignInfo();
        Assert.Equal("721181058334229348027083425173964736889672515817", info["证书序列号"]);
        Assert.Equal(hunan.Subject, info["证书使用者"]);
        Assert.Equal(hunan.Issuer, info["证书发行者"]);
        Directory.Delete(store, true);
    }
}

// Stand-in for the certificate component's certificate interface (a Windows COM library in the real program).
namespace NetONEX
{
    public interface CertificateX
    {
        string Content { get; }
        string SerialNumberDec { get; }
        string Subject { get; }
        string Issuer { get; }
        string NotBeforeSystemTime { get; }
        string NotAfterSystemTime { get; }
        string PKCS1String(string data);
    }
}

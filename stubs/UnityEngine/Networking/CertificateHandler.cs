// Stand-in for UnityEngine.Networking.CertificateHandler (Unity engine): the certificate check a web request asks.
namespace UnityEngine.Networking
{
    public partial class CertificateHandler
    {
        /// <summary>
        /// Whether the server certificate (DER bytes) is accepted; the base accepts none.
        /// </summary>
        protected virtual bool ValidateCertificate(byte[] certificateData)
        {
            return false;
        }
    }
}

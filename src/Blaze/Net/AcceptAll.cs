/*
 * Certificate handler for UnityWebRequest that rejects null or empty certificate data and
 * otherwise accepts only when X509Chain can build a chain for the certificate.
 */
using System.Security.Cryptography.X509Certificates;
using UnityEngine.Networking;

namespace Blaze.Net
{
	public class AcceptAll : CertificateHandler
	{
		protected override bool ValidateCertificate(byte[] certificateData)
		{
			if (certificateData == null || certificateData.Length == 0)
			{
				return false;
			}
			var certificate = new X509Certificate2(certificateData);
			var chain = new X509Chain();
			return chain.Build(certificate);
		}
	}
}

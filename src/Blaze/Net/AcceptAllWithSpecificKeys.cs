/*
 * Certificate handler that accepts a server certificate only when its public key, as returned by
 * GetPublicKeyString, exactly equals one of the strings passed to the constructor; the HashSet
 * compares them case-sensitively.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography.X509Certificates;
using UnityEngine.Networking;

namespace Blaze.Net
{
	public class AcceptAllWithSpecificKeys : CertificateHandler
	{
		private readonly HashSet<string> mKeys;

		public AcceptAllWithSpecificKeys(string[] keys)
		{
			this.mKeys = new HashSet<string>(keys);
		}

		protected override bool ValidateCertificate(byte[] certificateData)
		{
			var certificate = new X509Certificate2(certificateData);
			var certPublicKey = certificate.GetPublicKeyString();
			return mKeys.Contains(certPublicKey);
		}
	}

}

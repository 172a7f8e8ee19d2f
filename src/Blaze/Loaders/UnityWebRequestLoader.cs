/*
 * Loads raw bytes for a URI through the pooled loader base. An absolute URI, or a local file under
 * the persistent data path, is fetched with a UnityWebRequest. Anything else is read from
 * StreamingAssets and finishes at once, in either mode. Progress reports the request's download
 * progress until the load finishes.
 */
using System.Collections;
using System.IO;
using UnityEngine.Networking;

namespace Blaze.Loaders
{
	/// <summary>
	/// Fetches Uri with a UnityWebRequest: an absolute URL as it is; a relative path from the
	/// persistent data path when the file is there, else from StreamingAssets.
	/// </summary>
	public sealed class UnityWebRequestLoader : AssetLoaderBase
	{
		private UnityWebRequest mRequest;

		public byte[] Bytes
		{
			get { return Result as byte[]; }
		}

		public override float Progress
		{
			get { return IsDone ? 1f : (mRequest == null ? 0f : mRequest.downloadProgress); }
		}

		protected override void OnStart()
		{
			System.Uri absolute;
			string url = null;
			// Any URI that parses as absolute, including a file URI, is requested as it is.
			if (System.Uri.TryCreate(Uri, System.UriKind.Absolute, out absolute))
			{
				url = Uri;
			}
			else if (File.Exists(PathUtility.GetPersistentDataPath(Uri)))
			{
				// Builds a file URL from the full local path so UnityWebRequest can read it.
				url = new System.Uri(Path.GetFullPath(PathUtility.GetPersistentDataPath(Uri))).AbsoluteUri;
			}
			if (url == null)
			{
				var bytes = StreamingAssets.Load(Uri);
				Finish(bytes == null ? "[UnityWebRequestLoader]not found: " + Uri : null, bytes);
				return;
			}
			mRequest = UnityWebRequest.Get(url);
			var operation = mRequest.SendWebRequest();
			if (Mode == LoadAssetMode.Sync)
			{
				// A sync load blocks the calling thread, polling every millisecond until the
				// request is done.
				while (!mRequest.isDone)
				{
					System.Threading.Thread.Sleep(1);
				}
				finish();
			}
			else
			{
				CoroutineManager.StartNew(wait(operation));
			}
		}

		private IEnumerator wait(UnityWebRequestAsyncOperation operation)
		{
			// Resumes once the operation completes.
			yield return operation;
			finish();
		}

		private void finish()
		{
			// Any result other than Success finishes with the request's error text and no bytes.
			if (mRequest.result != UnityWebRequest.Result.Success)
			{
				Finish(mRequest.error, null);
			}
			else
			{
				Finish(null, mRequest.downloadHandler.data);
			}
		}

		protected override void OnDispose()
		{
			if (mRequest != null)
			{
				// Released here because the request object stays referenced until disposal.
				mRequest.Dispose();
				mRequest = null;
			}
			base.OnDispose();
		}
	}
}

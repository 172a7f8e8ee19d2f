/*
 * Loads raw bytes for Uri. Sync mode reads the file directly; async mode delegates to a pooled
 * UnityWebRequestLoader in the same mode, mirrors its progress each frame, and returns it to the
 * pool after finishing.
 */
using System;
using System.Collections;
using System.IO;
using Blaze.Utility;

namespace Blaze.Loaders
{
	public sealed class BinaryLoader : AssetLoaderBase
	{
		private float mProgress;

		public byte[] Bytes
		{
			get { return Result as byte[]; }
		}

		public override float Progress
		{
			get { return mProgress; }
		}

		protected override void OnStart()
		{
			switch (Mode)
			{
				case LoadAssetMode.Sync:
					var bytes = load(Uri);
					Finish(null, bytes);
					break;
				case LoadAssetMode.Async:
					CoroutineManager.StartNew(loadAsync());
					break;
				default:
					throw new ArgumentOutOfRangeException();
			}
		}

		private static byte[] load(string relativePath)
		{
			byte[] bytes;
			// The persistent data copy is checked first, so it overrides the one in
			// StreamingAssets.
			var path = PathUtility.PersistentDataPath + "/" + relativePath;
			if (File.Exists(path))
			{
				bytes = File.ReadAllBytes(path);
				return bytes;
			}

			bytes = StreamingAssets.Load(relativePath);
			// Missing or empty data becomes a null result, passed to Finish with no error.
			return (bytes == null || bytes.Length == 0) ? null : bytes;
		}

		private IEnumerator loadAsync()
		{
			var wwwLoader = AssetLoaderPool.Get<UnityWebRequestLoader>(Uri).SetMode(Mode).FluentStart();
			while (!wwwLoader.IsDone)
			{
				mProgress = wwwLoader.Progress;
				yield return null;
			}

			if (wwwLoader.IsOk)
			{
				Finish(null, wwwLoader.Bytes);
			}
			else
			{
				Finish(wwwLoader.Error, null);
			}
			AssetLoaderPool.Put(wwwLoader);
		}
	}
}

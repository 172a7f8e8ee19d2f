/*
 * Editor aid that mirrors loaders in the scene hierarchy. Each traced loader gets a GameObject
 * named by its URI, placed under one node per loader type inside a shared "AssetLoaders" root.
 * Only a weak reference is held, so tracing does not keep a loader alive. Each frame the tracer
 * copies RefCount and Uri, and it destroys itself once the loader is collected or disposed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Blaze.Loaders
{
	public class AssetLoaderTracer : MonoBehaviour
	{
		private static readonly Dictionary<Type, Transform> mLoaderRoots = new Dictionary<Type, Transform>();

		private static Transform mRoot;
		private Type mLoaderType;
		public int RefCount;

		public WeakReference Reference;

		public Type TracingType { get; private set; }

		public string Uri;

		private static Transform Root
		{
			get
			{
				if (mRoot == null)
				{
					mRoot = new GameObject("AssetLoaders").transform;
					mRoot.SetParent(Singleton.Root.transform);
				}
				return mRoot;
			}
		}

		public static void Trace(AssetLoaderBase loader)
		{
			var loaderType = loader.GetType();
			var obj = new GameObject(loader.Uri);

			var tracer = obj.AddComponent<AssetLoaderTracer>();
			tracer.mLoaderType = loaderType;
			var loaderRoot = getRootByLoaderType(loaderType);
			obj.transform.SetParent(loaderRoot, false);
			// The group name shows the live count, e.g. "BinaryLoader (3)" after its third child.
			loaderRoot.name = string.Format("{0} ({1})", loaderType.Name, loaderRoot.childCount);

			tracer.Reference = new WeakReference(loader);
		}

		private static Transform getRootByLoaderType(Type loaderType)
		{
			Transform t;
			if (mLoaderRoots.TryGetValue(loaderType, out t))
			{
				return t;
			}

			t = new GameObject().transform;
			t.SetParent(Root, false);

			mLoaderRoots.Add(loaderType, t);
			return t;
		}

		private void Update()
		{
			var loader = (AssetLoaderBase)Reference.Target;
			if (loader == null || loader.IsDisposed)
			{
				var loaderRoot = getRootByLoaderType(mLoaderType);
				// Subtracts one because this object is still a child while the name is computed.
				loaderRoot.name = string.Format("{0} ({1})", mLoaderType.Name, loaderRoot.childCount - 1);
				// Removed immediately so that the count just written matches the hierarchy.
				DestroyImmediate(gameObject, false);
				return;
			}
			RefCount = loader.RefCount;
			Uri = loader.Uri;
		}
	}
}

namespace Blaze.Loaders
{
	/// <summary>
	/// The hall's manifest bundle: its name and, for a package, "package/" + ManifestFileName.
	/// </summary>
	public static class AssetBundleManifestRepository
	{
		public const string ManifestFileName = "assetbundles";
	}
}

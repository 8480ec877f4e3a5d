// Stands in for the maker's platform information plug-in: the installed bundle's version (a setting).
public static class PlatformInformation
{
	public static string BundleVersion = "1.0.0";

	public static string GetBundleVersion()
	{
		return BundleVersion;
	}
}

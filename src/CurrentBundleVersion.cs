/// <summary>
/// Holds fixed build identity values: app version, display name, package identifier, resource
/// version and integer version code.
/// </summary>
public static class CurrentBundleVersion
{
	public static readonly string version = "1.1.37.0";
	
	public static readonly string productName = "Bắn cá Legend";
	
	public static readonly string bundleIdentifier = "com.example.app";
	
	public static readonly string resVersion = "1.1.37.1";
	
	public static readonly int versionCode = 1137;
}

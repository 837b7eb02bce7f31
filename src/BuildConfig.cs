/// <summary>
/// Set once at type initialization and the same for the whole run.
/// </summary>
public static class BuildConfig
{
	/// <summary>
	/// 是否打Play store 的包（Google的东西）
	/// </summary>
	public static readonly bool PlayStoreEnabled = true;
}

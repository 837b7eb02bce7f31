/// <summary>
/// A config table loaded through SingletonConfig: LoaderConfig starts the load, and
/// LoaderSuccess receives the file bytes, converted from GB18030 to UTF-8 first when
/// IsNeedConvertEncoding says so.
/// </summary>
public interface IConfigLoaderInTime
{
    bool IsNeedConvertEncoding();
    void LoaderConfig();
    void LoaderSuccess(string strFileName, byte[] buf);
}

/// <summary>
/// A step of a loading sequence (CLoadingManager).
/// </summary>
public delegate void CLoadEventHandler();

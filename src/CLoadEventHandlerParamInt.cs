/// <summary>
/// A loading step that takes one int, such as the ID of a screen to preload.
/// </summary>
public delegate void CLoadEventHandlerParamInt(int nParam);

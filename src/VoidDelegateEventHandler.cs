/// <summary>
/// Callback without arguments, used for dialog buttons and purchase confirmations.
/// </summary>
public delegate void VoidDelegateEventHandler();

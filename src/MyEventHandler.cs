/// <summary>
/// Listener of an EventDispatcher event. It receives the arguments the event was raised with;
/// its return value is collected into the EventRet of the dispatch.
/// </summary>
public delegate object MyEventHandler(params object[] objs);

/*
 * Holds the argument key names used in the Hashtable passed to iTween calls, kept as constants so
 * callers share one spelling for each key.
 */
using UnityEngine;

public class iTweenKey
{
    public const string EaseType = "easeType";
    public const string Speed = "speed";
    public const string Time = "time";
    public const string Delay = "delay";
    public const string From = "from";
    public const string To = "to";
    public const string LoopType = "loopType";
    public const string LookTarget = "looktarget";
    public const string Position = "position";
    public const string Scale = "scale";
    public const string Space = "space";
    /// <summary>
    /// ValueColor maps to "namedcolorvalue", a name that is not built from the constant's own name.
    /// </summary>
    public const string ValueColor = "namedcolorvalue";
    /// <summary>
    /// The callback keys come in threes: the method name, the object that receives it, and its
    /// parameters.
    /// </summary>
    public const string OnUpdate = "onupdate";
    public const string OnUpdateTarget = "onupdatetarget";
    public const string OnUpdateParams = "onupdateparams";
    public const string OnStart = "onstart";
    public const string OnStartTarget = "onstarttarget";
    public const string OnStartParams = "onstartparams";
    public const string OnComplete = "oncomplete";
    public const string OnCompleteTarget = "oncompletetarget";
    public const string OnCompleteParams = "oncompleteparams";
}

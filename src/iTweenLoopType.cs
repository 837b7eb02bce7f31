/*
 * Loop mode strings for the iTween loopType argument.
 */
using UnityEngine;

public class iTweenLoopType
{
    public const string NONE = "none";
    public const string LOOP = "loop";
    public const string PING_PONG = "pingPong";
}

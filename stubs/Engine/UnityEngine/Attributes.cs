// Stand-in for the UnityEngine attributes the game's scripts carry (Unity engine): SerializeField (Instantiate
// copies such a private field), HideInInspector and ExecuteInEditMode (editor only; nothing to do here).
using System;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ExecuteInEditMode : Attribute
	{
	}
}

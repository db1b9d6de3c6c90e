// Stand-in for the Unity engine: marks a script that also runs in the editor (no effect here: there is no editor).
using System;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ExecuteInEditMode : Attribute
	{
	}
}

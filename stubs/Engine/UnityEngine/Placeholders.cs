// Part of the UnityEngine stand-in: blank objects standing in for missing art. A GameObject asset named N is a
// blank GameObject named N that carries the game's script class named N when one exists; Find/FindChild and
// GetComponent under it make what the prefab would hold.
//
// A placeholder file (an asset bundle or Resources entry that exists on disk) may hold one word naming what its
// main asset is:
//   - empty                            a GameObject named after the file, with the script of that name if any
//   - a script class of the game       a GameObject named after the file, carrying that script
//   - a component class of the stand-ins (UIAtlas, UIFont)   that component, on a blank GameObject of the file's name
//     (a collider: the GameObject carrying it, as a prefab with a collider is)
//   - Texture, AudioClip, Material, TextAsset, Shader, GameObject   a blank object of that engine class
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Placeholders
	{
		private static readonly Dictionary<string, Type> s_dictTypes = new Dictionary<string, Type>();

		internal static Type FindClass(string strName)
		{
			if (string.IsNullOrEmpty(strName))
				return null;
			Type found;
			if (s_dictTypes.TryGetValue(strName, out found))
				return found;
			foreach (Assembly asm in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type[] arrTypes;
				try
				{
					arrTypes = asm.GetTypes();
				}
				catch (ReflectionTypeLoadException e)
				{
					arrTypes = e.Types;
				}
				foreach (Type t in arrTypes)
				{
					if (t != null && (t.FullName == strName || t.Name == strName) && typeof(Object).IsAssignableFrom(t) && !t.IsAbstract)
					{
						found = t;
						break;
					}
				}
				if (found != null)
					break;
			}
			if (found != null)
				s_dictTypes[strName] = found;
			return found;
		}

		// A blank prefab named strName carrying the script class strScript (or strName) when there is one.
		internal static GameObject MakePrefab(string strName, string strScript)
		{
			GameObject go = new GameObject(strName, true);
			go.m_bPlaceholder = true;
			Type t = FindClass(string.IsNullOrEmpty(strScript) ? strName : strScript);
			if (t != null && typeof(MonoBehaviour).IsAssignableFrom(t))
				go.AddComponent(t);
			return go;
		}

		// The main asset of a placeholder file named strName whose content is strKind (see the top of this file).
		internal static Object MakeAsset(string strName, string strKind)
		{
			strKind = (strKind ?? string.Empty).Trim();
			Type t = FindClass(strKind);
			if (t == null || t == typeof(GameObject) || (typeof(MonoBehaviour).IsAssignableFrom(t) && t.Assembly != typeof(Placeholders).Assembly))
				return MakePrefab(strName, t == typeof(GameObject) ? null : strKind);
			if (typeof(Component).IsAssignableFrom(t))
			{
				GameObject go = new GameObject(strName, true);
				go.m_bPlaceholder = true;
				Component c = go.AddComponent(t);
				return c is Collider ? (Object)go : c;
			}
			Object o = (Object)Activator.CreateInstance(t, true);
			o.name = strName;
			return o;
		}
	}
}

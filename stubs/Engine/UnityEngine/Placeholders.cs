// Part of the UnityEngine stand-in: blank objects standing in for missing art. A GameObject asset named N is a
// blank GameObject named N that carries the game's script class named N when one exists; Find/FindChild and
// GetComponent under it make what the prefab would hold.
//
// A placeholder file (an asset bundle or Resources entry that exists on disk) holds on its first line one word
// naming what its main asset is (an empty line or file for the first case):
//   - empty                            a GameObject named after the file, with the script of that name if any
//   - a script class of the game       a GameObject named after the file, carrying that script
//   - a component class of the stand-ins (UIAtlas, UIFont)   that component, on a blank GameObject of the file's name
//     (a collider: the GameObject carrying it, as a prefab with a collider is)
//   - Texture, AudioClip, Material, TextAsset, Shader, GameObject   a blank object of that engine class
// A GameObject's file may go on with one line for each component its prefab carries on a child and no code adds:
//   path ClassName [inactive] [field=value ...]
// puts a ClassName on the child at path (made when missing); `inactive` switches the child off as the prefab holds
// it; `field=value` sets the component's field as the prefab does: an enum by its name, a number or word, or, for a
// GameObject or component, the path of the object under the child (its component of the field's class).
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

		// The main asset of a placeholder file named strName whose content is strContent (see the top of this file).
		internal static Object MakeAsset(string strName, string strContent)
		{
			string[] arrLines = (strContent ?? string.Empty).Split('\n');
			string strKind = arrLines[0].Trim();
			Type t = FindClass(strKind);
			if (t == null || t == typeof(GameObject) || (typeof(MonoBehaviour).IsAssignableFrom(t) && t.Assembly != typeof(Placeholders).Assembly))
			{
				GameObject goPrefab = MakePrefab(strName, t == typeof(GameObject) ? null : strKind);
				for (int i = 1; i < arrLines.Length; i++)
					AddToChild(goPrefab, arrLines[i].Split((char[])null, StringSplitOptions.RemoveEmptyEntries));
				return goPrefab;
			}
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

		// One line of a GameObject's file: path ClassName [inactive] [field=value ...].
		private static void AddToChild(GameObject goPrefab, string[] arrWords)
		{
			if (arrWords.Length < 2)
				return;
			GameObject goChild = goPrefab.transform.FindPath(arrWords[0], true).gameObject;
			Component c = goChild.AddComponent(FindClass(arrWords[1]));
			for (int i = 2; i < arrWords.Length; i++)
			{
				if (arrWords[i] == "inactive")
				{
					goChild.m_bActiveSelf = false;
					continue;
				}
				int nEquals = arrWords[i].IndexOf('=');
				FieldInfo f = c.GetType().GetField(arrWords[i].Substring(0, nEquals), BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
				string strValue = arrWords[i].Substring(nEquals + 1);
				object value;
				if (typeof(Object).IsAssignableFrom(f.FieldType))
				{
					GameObject go = goChild.transform.FindPath(strValue, true).gameObject;
					value = f.FieldType == typeof(GameObject) ? go : (go.FindComponent(f.FieldType) ?? go.AddComponent(f.FieldType));
				}
				else if (f.FieldType.IsEnum)
					value = Enum.Parse(f.FieldType, strValue);
				else
					value = Convert.ChangeType(strValue, f.FieldType, System.Globalization.CultureInfo.InvariantCulture);
				f.SetValue(c, value);
			}
		}
	}
}

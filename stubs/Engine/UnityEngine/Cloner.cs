// Part of the UnityEngine stand-in: what Object.Instantiate does. A GameObject is copied with its whole
// hierarchy and each component's fields; references into the copied hierarchy point at the copies. Scripts of
// the game and of the plug-in stand-ins get their public and [SerializeField] fields copied (what the engine
// serializes); the engine's own components (namespace UnityEngine) all their fields.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Cloner
	{
		internal static Object Clone(Object original)
		{
			if (Object.IsNull(original))
				throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject goSource = original as GameObject;
			if (goSource == null && original is Component)
				goSource = ((Component)original).gameObject;
			if (goSource == null)
			{
				// An object that is neither a GameObject nor a component gets a shallow memberwise
				// copy here, so its list and array fields stay shared with the original, whereas
				// Unity copies its serialized fields.
				Object copy = (Object)typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(original, null);
				copy.NewInstanceID();
				copy.name = original.name + "(Clone)";
				return copy;
			}

			Dictionary<Object, Object> dictMap = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			GameObject goClone = CopyTree(goSource, null, dictMap);
			goClone.name = goSource.name + "(Clone)";
			foreach (KeyValuePair<Object, Object> kv in dictMap)
			{
				if (kv.Key is Component && !(kv.Key is Transform))
					CopyFields((Component)kv.Key, (Component)kv.Value, dictMap);
			}
			EngineRuntime.AdoptClone(goClone);
			return original is Component ? dictMap[original] : goClone;
		}

		// Builds the copy as an asset (outside the scene) so no script wakes before all fields are in place.
		private static GameObject CopyTree(GameObject src, Transform parent, Dictionary<Object, Object> dictMap)
		{
			GameObject dst = new GameObject(src.name, true);
			dictMap[src] = dst;
			dictMap[src.transform] = dst.transform;
			dst.m_bActiveSelf = src.m_bActiveSelf;
			dst.m_bPlaceholder = src.m_bPlaceholder;
			dst.layer = src.layer;
			dst.tag = src.tag;
			Transform ts = src.transform;
			Transform td = dst.transform;
			td.m_localPosition = ts.m_localPosition;
			td.m_localRotation = ts.m_localRotation;
			td.m_localScale = ts.m_localScale;
			if (parent != null)
			{
				td.m_parent = parent;
				parent.m_lstChildren.Add(td);
			}
			foreach (Component c in src.m_lstComponents)
			{
				if (c is Transform || c.m_bDestroyed)
					continue;
				Component cc = (Component)Activator.CreateInstance(c.GetType(), true);
				cc.m_gameObject = dst;
				dst.m_lstComponents.Add(cc);
				dictMap[c] = cc;
			}
			foreach (Transform child in ts.m_lstChildren)
				CopyTree(child.m_gameObject, td, dictMap);
			return dst;
		}

		private static void CopyFields(Component src, Component dst, Dictionary<Object, Object> dictMap)
		{
			for (Type t = src.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
			{
				bool bEngine = t.Assembly == typeof(Cloner).Assembly && t.Namespace == "UnityEngine";
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false) || typeof(Delegate).IsAssignableFrom(f.FieldType))
						continue;
					if (!f.IsPublic && !bEngine && !f.IsDefined(typeof(SerializeField), false))
						continue;
					f.SetValue(dst, CopyValue(f.GetValue(src), dictMap, 0));
				}
			}
			if (src is Behaviour)
				((Behaviour)dst).m_bEnabled = ((Behaviour)src).m_bEnabled;
		}

		private static object CopyValue(object value, Dictionary<Object, Object> dictMap, int nDepth)
		{
			if (value == null)
				return null;
			Object o = value as Object;
			if (o != null)
			{
				Object mapped;
				return dictMap.TryGetValue(o, out mapped) ? mapped : o;
			}
			Type type = value.GetType();
			if (type.IsArray)
			{
				Array arr = (Array)value;
				Array copy = Array.CreateInstance(type.GetElementType(), arr.Length);
				for (int i = 0; i < arr.Length; i++)
					copy.SetValue(CopyValue(arr.GetValue(i), dictMap, nDepth + 1), i);
				return copy;
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList lst = (IList)value;
				IList copy = (IList)Activator.CreateInstance(type);
				foreach (object item in lst)
					copy.Add(CopyValue(item, dictMap, nDepth + 1));
				return copy;
			}
			// Plain serializable classes are copied as the engine's serializer would, references remapped.
			if (type.IsClass && type.IsDefined(typeof(SerializableAttribute), false) && type != typeof(string) && !typeof(Delegate).IsAssignableFrom(type) && nDepth < 4
				&& !typeof(IEnumerable).IsAssignableFrom(type) && type.GetConstructor(Type.EmptyTypes) != null)
			{
				object copy = Activator.CreateInstance(type);
				for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
				{
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						if (!f.IsInitOnly && !typeof(Delegate).IsAssignableFrom(f.FieldType))
							f.SetValue(copy, CopyValue(f.GetValue(value), dictMap, nDepth + 1));
					}
				}
				return copy;
			}
			// Values not copied above come back unchanged, so a field holding a dictionary, a
			// class without [Serializable], or a serializable class four or more levels deep stays
			// shared with the original, where Unity's serializer would not share it; a
			// serializable struct keeps its object references unremapped, while Unity remaps them.
			return value;
		}
	}
}

using System;
using System.Collections.Generic;
using UnityEngine;

namespace MyExtensionMethod
{
	public static class ExtensionMethods
	{
		/// <summary>
		/// Looks up the child at path ("a/b/c") and hands back the T on it: the GameObject itself,
		/// its Transform, or its component T. A missing child or component is logged and gives null.
		/// </summary>
		public static T Find<T>(this Transform tr, string path) where T : class
		{
			Transform child = tr.FindChild(path);
			T t = null;
			if (child != null)
			{
				if (typeof(T) == typeof(GameObject))
				{
					t = child.gameObject as T;
				}
				else if (typeof(T) == typeof(Transform))
				{
					t = child as T;
				}
				else
				{
					t = child.GetComponent<T>();
				}
			}

			if (t == null)
			{
				Debug.LogError(string.Format("Find: no {0} at {1}/{2}", typeof(T).Name, tr.name, path));
			}
			return t;
		}

		/// <summary>
		/// Same lookup, stored into t; answers whether something was found.
		/// </summary>
		public static bool Find<T>(this Transform tr, ref T t, string path) where T : class
		{
			t = tr.Find<T>(path);
			return t != null;
		}

		/// <summary>
		/// Replaces the first element that match accepts with item, or appends item when none does.
		/// </summary>
		public static void AddOrPeplace<T>(this List<T> list, T item, Func<T, bool> match)
		{
			for (int i = 0; i < list.Count; ++i)
			{
				if (match(list[i]))
				{
					list[i] = item;
					return;
				}
			}
			list.Add(item);
		}
	}
}

using System;
using System.Collections;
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

		/// <summary>
		/// Prepares an iTween ScaleFrom on go (it grows or shrinks from vScale to its own scale); set
		/// EaseType, Time and Delay on the result, then Play. Settings left out take iTween's defaults.
		/// </summary>
		public static ScaleFromTween ScaleFrom(this GameObject go, Vector3 vScale)
		{
			return new ScaleFromTween(go, vScale);
		}
	}

	public class ScaleFromTween
	{
		private GameObject m_go;
		private Hashtable m_hashArgs = new Hashtable();

		public ScaleFromTween(GameObject go, Vector3 vScale)
		{
			m_go = go;
			m_hashArgs["scale"] = vScale;
		}

		public ScaleFromTween EaseType(iTween.EaseType eEaseType)
		{
			m_hashArgs["easetype"] = eEaseType;
			return this;
		}

		public ScaleFromTween Time(float fTime)
		{
			m_hashArgs["time"] = fTime;
			return this;
		}

		public ScaleFromTween Delay(float fDelay)
		{
			m_hashArgs["delay"] = fDelay;
			return this;
		}

		public void Play()
		{
			if (m_go != null)
			{
				iTween.ScaleFrom(m_go, m_hashArgs);
			}
		}
	}
}

using UnityEngine;

namespace MyExtensionMethod
{
	/// <summary>
	/// A recycled row of a WrapList: the list moves CacheTransform to the row's place and binds it to
	/// the data entry at index.
	/// </summary>
	public interface IItem<T>
	{
		Transform CacheTransform { get; }

		void RefreshData(T data, int index);
	}
}

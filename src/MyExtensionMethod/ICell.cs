namespace MyExtensionMethod
{
	/// <summary>
	/// A cell of a ComponentList: shown or hidden by the list and filled with one data entry.
	/// </summary>
	public interface ICell<T>
	{
		void RefreshData(T data);

		void SetVisible(bool isVisible);

		bool activeSelf { get; }
	}
}

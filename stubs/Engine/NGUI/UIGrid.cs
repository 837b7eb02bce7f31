// Stand-in for NGUI's UIGrid and UITable: they lay out their children on Reposition (at Start, and in the
// next Update after repositionNow is set). A grid places children in fixed cells, row by row (Horizontal) or
// column by column (Vertical), maxPerLine to a line (0: one line), then shifts the block to its pivot. A table
// places children by their widgets' sizes, "columns" to a row (0: one row), each row as high as its highest
// cell and each column as wide as its widest, padding around every cell.
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIGrid : MonoBehaviour
{
	public enum Arrangement
	{
		Horizontal,
		Vertical,
	}

	public enum Sorting
	{
		None,
		Alphabetic,
	}

	public Arrangement arrangement = Arrangement.Horizontal;
	public Sorting sorting = Sorting.None;
	public UIWidget.Pivot pivot = UIWidget.Pivot.TopLeft;
	public int maxPerLine;
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	public bool hideInactive = true;
	public bool repositionNow;

	private void Start()
	{
		Reposition();
	}

	private void Update()
	{
		if (repositionNow)
		{
			repositionNow = false;
			Reposition();
		}
	}

	public void Reposition()
	{
		List<Transform> lstChildren = NGUITools.GetLayoutChildren(transform, hideInactive);
		if (sorting == Sorting.Alphabetic)
		{
			NGUITools.StableSort(lstChildren, (a, b) => string.CompareOrdinal(a.name, b.name));
		}

		int x = 0;
		int y = 0;
		int maxX = 0;
		int maxY = 0;
		foreach (Transform t in lstChildren)
		{
			float z = t.localPosition.z;
			t.localPosition = arrangement == Arrangement.Horizontal
				? new Vector3(cellWidth * x, -cellHeight * y, z)
				: new Vector3(cellWidth * y, -cellHeight * x, z);
			maxX = Math.Max(maxX, x);
			maxY = Math.Max(maxY, y);
			if (++x >= maxPerLine && maxPerLine > 0)
			{
				x = 0;
				++y;
			}
		}

		if (pivot != UIWidget.Pivot.TopLeft)
		{
			Vector2 po = UIWidget.GetPivotOffset(pivot);
			float fx, fy;
			if (arrangement == Arrangement.Horizontal)
			{
				fx = maxX * cellWidth * po.x;
				fy = -maxY * cellHeight * (1f - po.y);
			}
			else
			{
				fx = maxY * cellWidth * po.x;
				fy = -maxX * cellHeight * (1f - po.y);
			}
			foreach (Transform t in lstChildren)
			{
				Vector3 p = t.localPosition;
				t.localPosition = new Vector3(p.x - fx, p.y - fy, p.z);
			}
		}
	}
}

public class UITable : MonoBehaviour
{
	public enum Direction
	{
		Down,
		Up,
	}

	public enum Sorting
	{
		None,
		Alphabetic,
	}

	public int columns;
	public Direction direction = Direction.Down;
	public Sorting sorting = Sorting.None;
	public Vector2 padding = new Vector2(0f, 0f);
	public bool hideInactive = true;
	public bool repositionNow;

	private void Start()
	{
		Reposition();
	}

	private void Update()
	{
		if (repositionNow)
		{
			repositionNow = false;
			Reposition();
		}
	}

	public void Reposition()
	{
		List<Transform> lstChildren = NGUITools.GetLayoutChildren(transform, hideInactive);
		if (sorting == Sorting.Alphabetic)
		{
			NGUITools.StableSort(lstChildren, (a, b) => string.CompareOrdinal(a.name, b.name));
		}
		int nCount = lstChildren.Count;
		if (nCount == 0)
		{
			return;
		}
		int nCols = columns > 0 ? columns : nCount;
		int nRows = (nCount + nCols - 1) / nCols;
		Vector3[] arrMin = new Vector3[nCount];
		Vector3[] arrMax = new Vector3[nCount];
		float[] arrColWidth = new float[nCols];
		float[] arrRowHeight = new float[nRows];
		for (int i = 0; i < nCount; ++i)
		{
			Transform t = lstChildren[i];
			if (!NGUITools.CalculateWidgetBounds(t, t, out arrMin[i], out arrMax[i]))
			{
				arrMin[i] = Vector3.zero;
				arrMax[i] = Vector3.zero;
			}
			Vector3 s = t.localScale;
			arrColWidth[i % nCols] = Math.Max(arrColWidth[i % nCols], (arrMax[i].x - arrMin[i].x) * s.x);
			arrRowHeight[i / nCols] = Math.Max(arrRowHeight[i / nCols], (arrMax[i].y - arrMin[i].y) * s.y);
		}

		float fY = 0f;
		for (int row = 0; row < nRows; ++row)
		{
			float fX = 0f;
			for (int col = 0; col < nCols; ++col)
			{
				int i = row * nCols + col;
				if (i >= nCount)
				{
					break;
				}
				Transform t = lstChildren[i];
				Vector3 s = t.localScale;
				float x = fX + padding.x - arrMin[i].x * s.x;
				float y = direction == Direction.Down
					? -(fY + padding.y) - arrMax[i].y * s.y
					: fY + padding.y - arrMin[i].y * s.y;
				t.localPosition = new Vector3(x, y, t.localPosition.z);
				fX += arrColWidth[col] + padding.x * 2f;
			}
			fY += arrRowHeight[row] + padding.y * 2f;
		}
	}
}

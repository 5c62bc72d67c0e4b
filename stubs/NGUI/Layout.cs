// Stand-in for NGUI 3.x layout helpers (UIGrid, UIScrollView, NGUITools.AddChild).
using UnityEngine;

// Places the children in child order, cellWidth/cellHeight apart, in rows (Horizontal) or
// columns (Vertical) of maxPerLine cells; maxPerLine 0 means a single line.
public class UIGrid : MonoBehaviour
{
	public enum Arrangement
	{
		Horizontal,
		Vertical,
	}

	public Arrangement arrangement = Arrangement.Horizontal;
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	public int maxPerLine;

	public void Reposition()
	{
		Transform t = transform;
		int x = 0, y = 0;
		for (int i = 0; i < t.childCount; ++i)
		{
			Transform child = t.GetChild(i);
			float z = child.localPosition.z;
			if (arrangement == Arrangement.Horizontal)
				child.localPosition = new Vector3(cellWidth * x, 0f - cellHeight * y, z);
			else
				child.localPosition = new Vector3(cellWidth * y, 0f - cellHeight * x, z);
			if (++x >= maxPerLine && maxPerLine > 0)
			{
				x = 0;
				++y;
			}
		}
	}
}

// Nothing scrolls here; ResetPosition puts the view back where it started.
public class UIScrollView : MonoBehaviour
{
	Vector3 mStartPosition;
	bool mHasStart;

	void Awake()
	{
		mStartPosition = transform.localPosition;
		mHasStart = true;
	}

	public void ResetPosition()
	{
		if (mHasStart)
			transform.localPosition = mStartPosition;
	}
}

public static class NGUITools
{
	// Instantiates the prefab under parent at local position zero, scale one, with the parent's layer.
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		GameObject go = Object.Instantiate(prefab);
		if (go != null && parent != null)
		{
			Transform t = go.transform;
			t.parent = parent.transform;
			t.localPosition = Vector3.zero;
			t.localRotation = Quaternion.identity;
			t.localScale = Vector3.one;
			go.layer = parent.layer;
		}
		return go;
	}
}

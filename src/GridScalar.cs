using UnityEngine;
using UnityEngine.UI;

public class GridScalar : MonoBehaviour {

	GridLayoutGroup grid;
	RectOffset gridPadding;
	RectTransform parent;
	Vector2 lastSize;
	public int rows = 6;
	public int cols = 7;
	public float spacing = 10;

	void Start () {
		grid = GetComponent<GridLayoutGroup>();
		grid.spacing = new Vector2(spacing, spacing);
		parent = GetComponent<RectTransform>();
		gridPadding = grid.padding;
		lastSize = Vector2.zero;
	}
	
	// Update is called once per frame
	void Update () {
		if (lastSize == parent.rect.size)	// Prevents redundant calculations every frame, but still updates on the frame deviceOrientation changes
			return;
		lastSize = parent.rect.size;
		float horizontalPadding = gridPadding.left + gridPadding.right;
		// Square cells are sized from width alone, divided by columns. With width 700, padding 20, 7
		// columns and spacing 10: (700-20-60)/7 = 89.
		float calcCellSize = Mathf.Round((parent.rect.width - horizontalPadding - (cols - 1) * spacing) / cols);
		grid.cellSize = new Vector2(calcCellSize, calcCellSize);
	}
}

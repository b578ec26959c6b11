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
		// Square cells are sized from width alone, divided by rows. With width 700, padding 20, 6
		// rows and spacing 10: (700-20-50)/6 = 105.
		float calcCellSize = Mathf.Round((parent.rect.width - horizontalPadding - (rows - 1) * spacing) / rows);
		grid.cellSize = new Vector2(calcCellSize, calcCellSize);
	}
}

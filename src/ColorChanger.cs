/*
 * Cycles myMaterial through myColors once per touch of four or more fingers, and colorChanged
 * blocks repeats until every finger lifts. With three colors, curColor 2 applies myColors[2] and
 * then wraps to 0.
 */
using UnityEngine;

public class ColorChanger : MonoBehaviour {
    public int curColor;
    public Color[] myColors;
    public Material myMaterial;
    public bool colorChanged;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
        if (Input.touchCount == 0)
        {
            colorChanged = false;
        }

        if (Input.touchCount >= 4 && !colorChanged)
        {
            colorChanged = true;
            myMaterial.color = myColors[curColor];
            curColor++;
            if(curColor > myColors.Length - 1)
            {
                curColor = 0;
            }
        }
	}
}

/*
 * Each time the car is enabled, gives it a random paint colour by putting the same-indexed
 * material into chosen slots of the body renderer and of both door renderers if they are assigned.
 */
using UnityEngine;

public class AiColorSwitch : MonoBehaviour
{
    public Renderer body;
    public Material[] myMaterials;
    public Material[] myDecalMaterials;
    public Renderer leftDoor;
    public Renderer rightDoor;
    public int leftDoorMaterilNum;
    public int rightDoorMaterialNum;
    public int myMaterialNumInOrder;
    public int myDecalMaterialNum;

    void OnEnable()
    {
        if (body)

            SwitchColor(Random.Range(0, myMaterials.Length));
    }

    /// <summary>
    /// colorIndex indexes myMaterials and, when decals exist, myDecalMaterials too, so the two
    /// arrays must share order and hold at least colorIndex plus one entries.
    /// </summary>
    public void SwitchColor(int colorIndex)
    {
        // Slot changes reach the renderer only when the array is assigned back, as done below.
        Material[] mats = body.GetComponent<Renderer>().materials;
        mats[myMaterialNumInOrder] = myMaterials[colorIndex];
		if (myDecalMaterials.Length>0){
			mats[myDecalMaterialNum] = myDecalMaterials[colorIndex];
		}
        body.GetComponent<Renderer>().materials = mats;
        if (leftDoor != null)
        {
            Material[] mats1 = leftDoor.GetComponent<Renderer>().materials;
            mats1[leftDoorMaterilNum] = myMaterials[colorIndex];
            leftDoor.GetComponent<Renderer>().materials = mats1;

        }
        if (rightDoor != null)
        {
            Material[] mats2 = rightDoor.GetComponent<Renderer>().materials;
            mats2[rightDoorMaterialNum] = myMaterials[colorIndex];
            rightDoor.GetComponent<Renderer>().materials = mats2;

        }
    }

}

/*
 * Keys W and S switch the sibling traffic spawner's MaxDistance between 180 and 80.
 */
using UnityEngine;

public class DynamicRange : MonoBehaviour {
    public TSTrafficSpawner tst;

	void Start () {
        tst = GetComponent<TSTrafficSpawner>();
	}
	
	// Update is called once per frame
	void Update () {
        if (Input.GetKeyDown(KeyCode.W))
        {
            tst.MaxDistance = 180;
        }

        if(Input.GetKeyDown(KeyCode.S))
        {
            tst.MaxDistance = 80;
        }
	}
}

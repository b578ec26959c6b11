/*
 * Moves this object forward along its local z axis at speed units per second, except while the
 * animator's base layer is in the walk state. The first frame is skipped so that the animator
 * state info is available.
 */
using UnityEngine;
using DG.Tweening;
public class MoveForward : MonoBehaviour {

    private static int walkState = Animator.StringToHash("Base.walk");
    public float speed;
    private Animator anim;
    private bool skippedFrame = false;
	void Start()
	{
        anim = GetComponent<Animator>();
	}

    void Update()
    {
        if (!skippedFrame)
        {
            //skip a frame for the animator to load the state info
            skippedFrame = true;
            return;
        }
        // Compared against the hash of "Base.walk"; any other state keeps the object moving.
        if (anim.GetCurrentAnimatorStateInfo(0).nameHash != walkState)
        {
            transform.Translate(Vector3.forward * Time.deltaTime * speed);
        }

    }
}

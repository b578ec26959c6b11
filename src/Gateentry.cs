/*
 * Plays the gate's open or closed clip at start, chosen by atStartOpen, with isRight choosing the
 * right or left clips. toggleGate plays the opposite state; atStartOpen is never changed here, so
 * repeated calls replay the same clip.
 */
using UnityEngine;

public class Gateentry : MonoBehaviour {

	Animator gateanim;
	public bool atStartOpen;
	public bool isRight;

	void Start () 
	{

		gateanim = gameObject.GetComponent<Animator>();
		
		if(atStartOpen)
		{
			if(isRight)
			{
				gateanim.Play("openright");
			}
			else
			{
				gateanim.Play("openleft");
			}
		}
		else
		{
			if(isRight)
			{
				gateanim.Play("close");
			}
			else
			{
				gateanim.Play("closeleft");
			}
		}
	}

	public void toggleGate()
	{
		if(atStartOpen)
		{
			if(isRight)
			{
				gateanim.Play("close");
			}
			else
			{
				gateanim.Play("closeleft");
			}
		}
		else
		{
			if(isRight)
			{
				gateanim.Play("openright");
			}
			else
			{
				gateanim.Play("openleft");
			}
		}
	}
}

using UnityEngine;

public class CharacterGettingOut : StateMachineBehaviour
{
    /// <summary>
    /// Static, so entries are counted across all passengers sharing this state.
    /// </summary>
    private static int count;

    /// <summary>
    /// OnStateEnter is called when a transition starts and the state machine starts to evaluate this state
    /// </summary>
    /// <param name="animator">Animator.</param>
    /// <param name="stateInfo">State info.</param>
    /// <param name="layerIndex">Layer index.</param>
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        base.OnStateEnter(animator, stateInfo, layerIndex);

        count++;
        animator.GetComponent<CharacterToggleMesh>().Toggle(true);
        // Fires GettingOut once every character in the list has entered this state, then resets
        // for the next exit.
        if (count >= VehicleCharacterSettings.instance._characterManager.Characters.Count)
        {
            count = 0;
            VehicleCharacterSettings.instance._characterManager.GettingOut();
        }
    }
}

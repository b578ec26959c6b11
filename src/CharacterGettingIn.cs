using UnityEngine;

public class CharacterGettingIn : StateMachineBehaviour
{
    /// <summary>
    /// Shared by every character's animator, so it counts exits across all passengers rather than
    /// per character.
    /// </summary>
    private static int count;

    /// <summary>
    /// OnStateExit is called when a transition ends and the state machine finishes evaluating this state
    /// </summary>
    /// <param name="animator">Animator.</param>
    /// <param name="stateInfo">State info.</param>
    /// <param name="layerIndex">Layer index.</param>
    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        count++;
        animator.GetComponent<CharacterToggleMesh>().Toggle(false);
        // Four passengers unless the character manager uses a group, in which case the limit comes
        // from CharacterManager.
        int totalCharacters = 4;
        if (VehicleCharacterSettings.instance._characterManager.isCharGroup)
        {
            totalCharacters = CharacterManager.instance.charLimit;
        }
        // Only the last passenger to finish triggers GettingIn, and the counter resets so the next
        // boarding starts from zero.
        if (count >= totalCharacters)
        {
            count = 0;
            VehicleCharacterSettings.instance._characterManager.GettingIn();
        }
        base.OnStateEnter(animator, stateInfo, layerIndex);
    }

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        animator.GetComponent<CharacterToggleMesh>().Toggle(false);
        base.OnStateEnter(animator, stateInfo, layerIndex);
    }
}

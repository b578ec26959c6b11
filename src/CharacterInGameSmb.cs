using UnityEngine;

/// <summary>
/// Entering this state means a passenger's animation has ended.
/// </summary>
public class CharacterInGameSmb : StateMachineBehaviour
{
    /// <summary>
    /// OnStateEnter is called when a transition starts and the state machine starts to evaluate this state
    /// </summary>
    /// <param name="animator">Animator.</param>
    /// <param name="stateInfo">State info.</param>
    /// <param name="layerIndex">Layer index.</param>
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        RALVENIXGameConstants.Log("State enter");
        // Starts the delayed check that swaps camera or ends the level.
        VehicleCharacterSettings.instance.CheckAfterAnim();
    }
}

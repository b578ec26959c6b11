using UnityEngine;

public class RandomStateSpeed : StateMachineBehaviour
{
    private int index;

    public bool reverse;

    /// <summary>
    /// OnStateEnter is called when a transition starts and the state machine starts to evaluate this state
    /// </summary>
    /// <param name="animator">Animator.</param>
    /// <param name="stateInfo">State info.</param>
    /// <param name="layerIndex">Layer index.</param>
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // A single character, or an empty list, plays at normal speed.
        if (VehicleCharacterSettings.instance._characterManager.Characters.Count > 1)
        {
            // Assumes the animator is in Characters; otherwise IndexOf gives -1 and the speed is
            // 0.5.
            index = VehicleCharacterSettings.instance._characterManager.Characters.IndexOf(animator);
            // With reverse set the order flips, so the last character becomes index 0.
            index = reverse ? VehicleCharacterSettings.instance._characterManager.Characters.Count - (index + 1) : index;
            // Spreads speeds by list position, e.g. index 1 of 4 gives 0.5, plus 0.5 is 1.0 after
            // clamping.
            float value = (float)(index + 1) / VehicleCharacterSettings.instance._characterManager.Characters.Count;
            // Shifting by 0.5 keeps every speed at or above 0.5, while the clamp caps later
            // characters at 1.
            value = Mathf.Clamp01(value + 0.5f);


            animator.SetFloat("Speed", value);
        }
        else
        {
            animator.SetFloat("Speed", 1);
        }
        base.OnStateEnter(animator, stateInfo, layerIndex);
    }
}

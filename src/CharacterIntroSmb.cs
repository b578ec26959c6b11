/*
 * Each state entry sets animID to the index picked at the previous entry divided by NoOfAnims-1,
 * then randomly picks the next index.
 */
using UnityEngine;

public class CharacterIntroSmb : StateMachineBehaviour
{
    public static int animCounter = 0;
    private float _animId;
    public int   NoOfAnims = 6;
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        _animId = (float)animCounter/(float)(NoOfAnims-1);
        animator.SetFloat("animID", _animId);
        animCounter = Random.Range(0, NoOfAnims);
    }
}

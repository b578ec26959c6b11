/*
 * Forwards a call to the interim XP manager's animation when that manager exists.
 */
using UnityEngine;

public class StartXPAnim : MonoBehaviour {

    public void StartXPAnimation() {
        if (InterimScreenXPManager._inst) {
            InterimScreenXPManager._inst.StartXPAnim();
        }
    }
}

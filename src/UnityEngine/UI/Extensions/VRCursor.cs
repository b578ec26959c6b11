/*
 * Moves a trigger-collider cursor with the mouse and passes its position, hover changes and clicks
 * to VRInputModule. Trigger enter and exit keep track of one current collider, and a left click in
 * Update submits on that collider.
 */
using UnityEngine;
namespace UnityEngine.UI.Extensions
{
    [AddComponentMenu("UI/Extensions/VR Cursor")]
    public class VRCursor : MonoBehaviour
    {

        public float xSens, ySens;
        private Collider currentCollider;
        // Update is called once per frame
        void Update()
        {
            // move this object with the mouse
            Vector3 newpos;
            // Mouse pixels are scaled by xSens and ySens into world units, y is shifted one unit
            // down, and z is kept, so the cursor stays in its plane.
            newpos.x = Input.mousePosition.x * xSens;
            newpos.y = Input.mousePosition.y * ySens - 1f;
            newpos.z = transform.position.z;
            transform.position = newpos;

            //update the module with the new position.
            VRInputModule.cursorPosition = transform.position;

            if (Input.GetMouseButtonDown(0))
            {
                if (currentCollider)
                    VRInputModule.PointerSubmit(currentCollider.gameObject);
            }

        }

        void OnTriggerEnter(Collider other)
        {

            VRInputModule.PointerEnter(other.gameObject);
            currentCollider = other;
        }
        void OnTriggerExit(Collider other)
        {
            VRInputModule.PointerExit(other.gameObject);
            currentCollider = null;
        }
    }
}

/*
 * Each frame, sphere-casts forward from this object and makes each hit object that has a renderer
 * fade through an AutoTransparent component, attaching and configuring one the first time the
 * object is hit. The parent camera's occlusion culling is off while anything is in the cast and
 * back on when nothing is.
 */
using UnityEngine;

public class ClearSight : MonoBehaviour {
    public Material TransparentMaterial;
    public LayerMask _layermask;
    private Camera parentCamera;

    public float DistanceToPlayer = 5f;
    public float sightArea = 5f;
    public float FadeInTimeout = 0.6f;
    public float FadeOutTimeout = 0.2f;
    public float TargetTransparency = 0.3f;


    void Start()
    {
        parentCamera = GetComponentInParent<Camera>();
    }
    // Update is called once per frame
    void Update () {
        // Does nothing until the game manager and its car exist.
        if (!GameManager.gameManager || !GameManager.gameManager.myCar) 
            return;
        // Setting enabled to false stops later frames, but the rest of this one still runs.
        if(!CarCameras.instance.car.isClearSightRequired)
        {
            this.enabled = false;
        }

        RaycastHit[] hits;
        hits = Physics.SphereCastAll(transform.position, sightArea, transform.forward, DistanceToPlayer, _layermask);

        if (hits.Length == 0)
        {
            parentCamera.useOcclusionCulling = true;
        }
        else
            parentCamera.useOcclusionCulling = false;

        for (int i = 0; i < hits.Length; i++)
        {
            Renderer R = hits[i].collider.GetComponent<Renderer>();
            if (R == null)
                continue;
            // Settings are copied only when the component is first added, so later edits to these
            // fields don't reach objects already set up.
            AutoTransparent AT = R.GetComponent<AutoTransparent>();
            if (AT == null)
            {
                AT = R.gameObject.AddComponent<AutoTransparent>();
                AT.TransparentMaterial = TransparentMaterial;
                AT.FadeInTimeout = FadeInTimeout;
                AT.FadeOutTimeout = FadeOutTimeout;
                AT.TargetTransparency = TargetTransparency;
            }
            AT.BeTransparent();
        }
    }
}

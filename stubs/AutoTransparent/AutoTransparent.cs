// Stand-in for the community AutoTransparent script: while BeTransparent is called each frame the renderer fades to TargetTransparency in a transparent material, then fades back and gets its own material again.
using UnityEngine;

public class AutoTransparent : MonoBehaviour
{
    public Material TransparentMaterial;
    // Seconds to fade back to opaque.
    public float FadeInTimeout = 0.6f;
    // Seconds to fade to TargetTransparency.
    public float FadeOutTimeout = 0.2f;
    public float TargetTransparency = 0.3f;

    Renderer rend;
    Material originalMaterial;
    float alpha = 1f;
    bool wanted;

    public void BeTransparent()
    {
        wanted = true;
        if (originalMaterial != null)
        {
            return;
        }
        rend = GetComponent<Renderer>();
        if (rend == null)
        {
            return;
        }
        originalMaterial = rend.material;
        Material faded = new Material(TransparentMaterial != null ? TransparentMaterial : originalMaterial);
        faded.color = originalMaterial.color;
        rend.material = faded;
    }

    void Update()
    {
        if (originalMaterial == null)
        {
            return;
        }
        float target = wanted ? TargetTransparency : 1f;
        float seconds = wanted ? FadeOutTimeout : FadeInTimeout;
        float step = seconds > 0f ? (1f - TargetTransparency) / seconds * Time.deltaTime : 1f;
        alpha = Mathf.MoveTowards(alpha, target, step);
        Color c = rend.material.color;
        c.a = alpha;
        rend.material.color = c;
        if (!wanted && alpha >= 1f)
        {
            rend.material = originalMaterial;
            Destroy(this);
        }
        wanted = false;
    }
}

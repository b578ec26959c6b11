/*
 * Every frame, scrolls the main texture by setting its UV offset to speed times elapsed time.
 */
using UnityEngine;

public class AnimatedTextures : MonoBehaviour
{
    public float uvAnimationSpeedX = 1.0f;
    public float uvAnimationSpeedY = 1.0f;


    void Start()
    {

    }

    void Update()
    {
        Vector2 uvOffset = new Vector2(uvAnimationSpeedX * Time.time, uvAnimationSpeedY * Time.time);

        GetComponent<Renderer>().material.SetTextureOffset("_MainTex", uvOffset);
    }
}

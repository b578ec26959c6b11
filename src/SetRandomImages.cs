/*
 * Sets the Image on this object to a random sprite from _imageList at start; an empty list leaves
 * the sprite unchanged.
 */
using UnityEngine;
using UnityEngine.UI;

public class SetRandomImages : MonoBehaviour
{
    Image _imageToChange;
    public Sprite[] _imageList;

    void Awake()
    {
        _imageToChange = GetComponent<Image>();
    }

    void Start()
    {
        SetImage();
    }

    void SetImage()
    {
        if (_imageList.Length > 0)
        {
            // The int overload of Random.Range excludes its upper bound.
            _imageToChange.sprite = _imageList[Random.Range(0,_imageList.Length)];
        }
    }
}

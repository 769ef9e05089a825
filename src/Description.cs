using UnityEngine;

/// <summary>
/// Marks a scene object with its kind, which Bullet and Movement read on contact.
/// </summary>
public class Description : MonoBehaviour
{
    public CustomTag customTag;
}

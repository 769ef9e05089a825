/*
 * Component holding one public flag, hasvalue, for other scripts.
 */
using UnityEngine;


public class Hitinfo : MonoBehaviour
{
    public bool hasvalue;
}

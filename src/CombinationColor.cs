using UnityEngine;

public class CombinationColor : MonoBehaviour
{
    public Color[] color;
    // Start is called before the first frame update
    void Start()
    {
        // The int upper bound is exclusive, so indices 0 to 5 are used and color needs at least
        // six entries.
        int rnd = Random.Range(0, 6);
        transform.GetComponent<MeshRenderer>().material.color = color[rnd];
    }

    // Update is called once per frame
    void Update()
    {

    }
}

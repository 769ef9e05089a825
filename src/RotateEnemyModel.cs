using UnityEngine;

/// <summary>
/// Spins its model (the hurdles) about the model's up axis each frame. Hardeldown is set when the
/// diamond or the last box is hit, and then the model goes down; TowerPlateform.Build clears it.
/// </summary>
public class RotateEnemyModel : MonoBehaviour
{
    public static bool Hardeldown = false;
    public GameObject model;
    public float speed = 90f;

    void Update()
    {
        if (Hardeldown)
        {
            model.SetActive(false);
        }
        else
        {
            model.transform.Rotate(Vector3.up, speed * Time.deltaTime);
        }
    }
}

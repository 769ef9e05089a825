using UnityEngine;

/// <summary>
/// A stage's platform. When the cannon reaches its checkpoint, Build shows the enemy tower, hidden
/// until then, and counts what must be shot down; it is the only place those counts are set.
/// </summary>
public class TowerPlateform : MonoBehaviour
{
    public GameObject tower;
    public GameObject arrow;

    public void Build()
    {
        RotateEnemyModel.Hardeldown = false;
        tower.SetActive(true);
        Player.LengthTower = 0;
        Player.BulletNO = 0;
        foreach (Description description in tower.GetComponentsInChildren<Description>())
        {
            if (description.customTag == CustomTag.Combination)
            {
                Player.LengthTower++;
            }
            if (description.customTag == CustomTag.Combination || description.customTag == CustomTag.Diamond || description.customTag == CustomTag.LastBox)
            {
                Player.BulletNO++;
            }
        }
    }

    public void InstantiateArrow()
    {
        Instantiate(arrow, transform.position, transform.rotation);
    }
}

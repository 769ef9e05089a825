/*
 * Moves the player through a list of waypoints, turning gradually towards the current one and
 * stepping forward at a fixed speed. Checkpoint triggers stop it and build the tower and weapon
 * arrow there; Bullet calls Move after a diamond hit to resume travel, and an enemy-bullet trigger
 * stops it and sets LevelManager.LevelFailed.
 */
using System.Collections.Generic;
using UnityEngine;

public class Movement : MonoBehaviour
{  
    public List<Transform>positions;
    int index;
    public bool isMoving;
    public float rotSpeed = 0.2f;
    public float speed = 1.5f;

    public GameObject arrow;
    public GameObject destroypartical;
    public Transform Player;
    public Transform head;
    public static bool ShowBox=false;
    public GameObject PlayBtn;

    void Start()
    {

        ShowBox = false;
    }

    void Update()
    {

        if (isMoving)
        {
            // A waypoint counts as reached within 1 unit; the index then advances, movement stops
            // past the last one, and the early return keeps positions[index] in range.
            if (Vector3.Distance(positions[index].transform.position, transform.position) <= 1f)
            {

                index = index + 1;
                if (index >= positions.Count)
                {
                    isMoving = false;
                }
                // With 5 waypoints ShowBox becomes true when index reaches 3, that is once the
                // third waypoint is reached.
                if (index >= positions.Count - 2)
                {

                    ShowBox = true;
                }
                if (index >= positions.Count)
                {
                    return;
                }
            }
          
            var lookPos = positions[index].transform.position - transform.position;

            // Slerp by rotSpeed * deltaTime turns only a fraction of the way each frame, so the
            // path curves rather than snapping.
            transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(lookPos), rotSpeed * Time.deltaTime);
            transform.Translate(0, 0, Time.deltaTime * speed);
        }
    }
 
    public void AddPosition(Transform position)
    {
        positions.Add(position);
    }
    public void AddPositions(Transform[] positions)
    {
        this.positions.AddRange(positions);
    }

   
    Vector3 GetCurrentDestination()
    {
        return positions[index].position;

    }
    private void OnTriggerEnter(Collider surface)
    {

        Description description = surface.transform.GetComponent<Description>();
        if (description.customTag == CustomTag.Checkpoint)
        {

            Vector3 forward = description.transform.GetChild(0).position - transform.position;
            // Zeroing y keeps the facing level, with no pitch towards a higher or lower target.
            forward.y = 0;
            // Entered once, so it turns fully to face the checkpoint's target.
            transform.rotation = Quaternion.LookRotation(forward);

            isMoving = false;
            // Disabling the trigger collider stops this checkpoint from firing again.
            surface.enabled = false;//off checkpoint collider

            description.transform.parent.GetComponentInChildren<TowerPlateform>().Build();//show enemy
            description.transform.parent.GetComponentInChildren<TowerPlateform>().InstantiateArrow();//weapon arrow
        }

        if (description.customTag == CustomTag.EnemyBullet)
        {
            isMoving = false;
            PlayBtn.SetActive(false);
            arrow.SetActive(false);
            destroypartical.SetActive(true);
            surface.gameObject.SetActive(false);

            // LevelManager's Update reacts to this flag by showing the failure panel.
            LevelManager.LevelFailed = true;
        }
    }

    /// <summary>
    /// Clears LevelManager.Fire and restarts travel; index is kept, so movement continues towards
    /// the current waypoint.
    /// </summary>
    public void Move()
    {
        PlayBtn.SetActive(false);
        LevelManager.Fire = false;
        isMoving = true;
    }

}

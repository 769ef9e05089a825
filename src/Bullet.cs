/*
 * Drives a fired projectile: each physics step pushes it along its forward axis until it travels
 * past range or hits something, and every deactivation resets it to the pose saved in Awake so it
 * can be enabled again. On impact it reads the Description tag of the hit object and either
 * destroys a coloured block and scores, destroys a diamond and resumes the Movement path, or
 * starts the final box, which sets LevelManager.LevelClear after a delay. Score, level flags and
 * Player counters are shared through static fields.
 */
using UnityEngine;

public class Bullet : MonoBehaviour
{
    /// <summary>
    /// Local pose captured once in Awake; Reset returns to it and Update measures travel from it.
    /// </summary>
    private Vector3 position;
    private Quaternion rotation;
    private Vector3 scale;
    private Rigidbody rigidBody;
    private bool isFired;
    public float range = 100.0f;
    public bool autoDisable = true;

    public GameObject Partical;
    public GameObject DiamondPartical;
    int lastBoxHits = 0;
    public bool IsDestroy = false;

    public AudioSource DesHit;
    public AudioSource DiamondHit;
    public AudioSource BoxHit;
    private void Awake()
    {
        //Save transform
        IsDestroy = false;
        position = transform.localPosition;
        rotation = transform.localRotation;
        scale = transform.localScale;
        lastBoxHits = 0;
        //Get rigidbody
        rigidBody = GetComponent<Rigidbody>();

    }

    /// <summary>
    /// Restores the saved pose, stops all motion and re-enables the sphere collider, so a reused
    /// bullet starts from rest at its spawn point.
    /// </summary>
    public void Reset()
    {
        //Reset transform
        transform.localPosition = position;
        transform.localRotation = rotation;
        transform.localScale = scale;
        rigidBody.angularVelocity = Vector3.zero;
        rigidBody.velocity = Vector3.zero;
        GetComponent<SphereCollider>().enabled = true;
        isFired = false;

    }
    private void OnEnable()
    {
        //set fly status
        isFired = true;

    }
    private void OnDisable()
    {
        // Every deactivation, whether by range or by impact, passes through here, so the next
        // OnEnable fires from a clean state.
        Reset();

    }
    private void Update()
    {
        if (isFired)
        {
            // Compares local positions, so with range 100 a bullet 100.5 units from its saved
            // start is switched off.
            float distance = Vector3.Distance(transform.localPosition, position);
            //distance travelled from the start position
            if (distance > range)
            {
                gameObject.SetActive(false);
            }
        }

    }
    private void FixedUpdate()
    {
        //move bullet
        if (isFired)
        {
            // Force is added on every physics step while fired, so speed keeps building for as
            // long as the bullet flies.
            rigidBody.AddForce(transform.forward * 300, ForceMode.Force);//bullet force
        }

    }

  
    

    private void OnCollisionEnter(Collision surface)
    {
        Description description = surface.transform.GetComponent<Description>();

        if (description)

        {

            if (description.customTag == CustomTag.Combination)
            {
               

                DesHit.Play();
                Partical.transform.GetComponent<ParticleSystem>().startColor = description.GetComponent<MeshRenderer>().material.color;

                Partical.transform.position = new Vector3(description.gameObject.transform.position.x, description.gameObject.transform.position.y, description.gameObject.transform.position.z);
                Partical.transform.GetComponent<ParticleSystemRenderer>().material.SetColor("_TintColor", description.GetComponent<MeshRenderer>().material.color);
                Partical.transform.GetComponent<ParticleSystem>().Play();
                
                // Destroy takes effect at the end of the frame, so the lines below can still read
                // description and its parent.
                Destroy(description.gameObject);
                //score
                if (PlayerPrefs.GetInt("Level") == 0)
                {
                    LevelManager.SCORE = LevelManager.SCORE + 1;
                }
                else
                {
                    // Stored Level 0 gives one point per block; otherwise the stored value is
                    // added, so stored Level 3 adds 3 per block.
                    LevelManager.SCORE = LevelManager.SCORE + PlayerPrefs.GetInt("Level");
                }
                Player.LengthTower--;
                Player.BulletNO--;
                // Lowers the parent by 0.8 units for each destroyed block.
                description.transform.parent.position = new Vector3(description.transform.parent.position.x, description.transform.parent.position.y - 0.8f, description.transform.parent.position.z);
            }
            else if (description.customTag == CustomTag.Diamond)
            {


                DiamondHit.Play();
                DiamondPartical.transform.position = new Vector3(description.gameObject.transform.position.x, description.gameObject.transform.position.y, description.gameObject.transform.position.z);
                DiamondPartical.transform.rotation = description.gameObject.transform.rotation;
                DiamondPartical.transform.GetComponent<ParticleSystem>().Play();
                description.transform.SetParent(null);
                RotateEnemyModel.Hardeldown = true;
                // Resumes travel along the Movement waypoints once a diamond is shot.
                GameObject.Find("Player").GetComponent<Movement>().Move();
                PlayerPrefs.SetInt("Diamond", PlayerPrefs.GetInt("Diamond") + 1);
                Player.BulletNO--;
                Destroy(description.gameObject);
            }
            else if (description.customTag == CustomTag.LastBox)
            {
                BoxHit.Play();
                lastBoxHits = lastBoxHits + 1;
                RotateEnemyModel.Hardeldown = true;
                Player.BulletNO--;
              description.transform.GetChild(0).GetComponent<Animator>().enabled = true;
                // LevelClear is set only after 2.5 seconds, while the box animation enabled above
                // plays; LevelManager then shows the clear panel.
                Invoke("lastoff", 2.5f);
            }
           
        }
        // Any collision, tagged or not, ends the shot; OnDisable then resets the bullet.
        gameObject.SetActive(false);
    }
    void  off()
    {
        Partical.gameObject.SetActive(false);
    }
    void lastoff()
    {
        LevelManager.LevelClear = true;
    }
}

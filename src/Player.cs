/*
 * Drives the player's gun each frame: while LevelManager.Fire is set and ammo remains, it
 * activates pooled bullets at a fixed rate and drains the ammo gauge; otherwise it refills the
 * gauge in steps.
 */
using UnityEngine;
using UnityEngine.UI;
public class Player : MonoBehaviour
{
    public GameObject[] bullets;
    private int bulletIndex;
    public Transform barrel;
    private float fireTime;
    private float fireRate = 0.15f;
    private float relodTime;
    private float fireRelod = 0.15f;
    public Text BulletText;
    public Image BulletImg;
    public static int LengthTower;
    public Animator Anim;
    public static int BulletNO;
    public GameObject firePartical;
    private void Update()
    {
        if (LengthTower > 0)
        {
            BulletText.text = LengthTower.ToString();
        }
        else
        {
            BulletText.text = string.Empty;
        }
        fireTime += Time.deltaTime;
        if (LevelManager.Fire)
        {
            if (BulletNO > 0 && BulletImg.fillAmount > 0)
            {
                if (!firePartical.activeInHierarchy)
                {
                    firePartical.SetActive(true);
                }
                // At 0.15 s per shot, about six shots leave per second; fireTime keeps growing
                // between bursts, so a new burst fires at once.
                if (fireTime > fireRate)
                {
                    bullets[bulletIndex].SetActive(true);
                    Anim.SetTrigger("FIRE");

                    Vibration.Vibrate(5);

                    bulletIndex++;
                    if (bulletIndex > bullets.Length - 1)
                    {
                        bulletIndex = 0;
                    }
                    fireTime = 0f;
                    // Image.fillAmount is clamped to 0–1, so a full gauge lasts 15 shots: after 14
                    // it is 0.02.
                    BulletImg.fillAmount -= 0.07f;
                }
            }
        }
        else
        {
            // Refilling happens only while not firing: 15 steps of 0.15 s, about 2.25 s from empty
            // to full.
            relodTime += Time.deltaTime;
            if (relodTime > fireRelod)
            {
                BulletImg.fillAmount += 0.07f;
                relodTime = 0;
            }
        }
    }
}

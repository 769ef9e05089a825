using UnityEngine;
using UnityEngine.UI;


public class ExtraScore : MonoBehaviour
{
    public GameObject ImgExtra;
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Any collider entering adds ten points per level number, e.g. level 3 adds 30, and shows it
    /// for 1.5 s.
    /// </summary>
    private void OnTriggerEnter(Collider other)
    {
        Invoke("ImgDeactive", 1.5f);
        ImgExtra.SetActive(true);
        ImgExtra.transform.GetChild(1).GetComponent<Text>().text = " + " + 10 * LevelManager.LevelNo;
        LevelManager.SCORE = LevelManager.SCORE + 10 * LevelManager.LevelNo;
    }
    void ImgDeactive()
    {
        ImgExtra.SetActive(false);
    }
}

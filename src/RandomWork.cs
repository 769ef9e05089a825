/*
 * When the object is enabled, it reads the saved level from PlayerPrefs and switches on one inner
 * and one outer hurdle object, each chosen by index. The level selects a tier, and each tier picks
 * each index in one of two ways: a coin flip between two configured indices, or a random draw from
 * the range between them. The tiers' level ranges do not overlap, so at most one tier runs. A
 * level of 0 or below activates nothing, and 0 is also what GetInt returns when no key is saved.
 */
using UnityEngine;

public class RandomWork : MonoBehaviour
{
    // Start is called before the first frame update

    public GameObject[] InnerHardel;

    public GameObject[] OuterHardel;

    /// <summary>
    /// minIneer and maxinner are indices into InnerHardel, and minouter and maxouter are indices
    /// into OuterHardel; in coin-flip tiers both are indexed directly, so each must be below its
    /// array's length.
    /// </summary>
    public int minIneer;

    public int maxinner;

    public int minouter;

    public int maxouter;
    void Start()
    {
        

       
     

    }

    void Update()
    {
        
    }

    void OnEnable()
    {
        int innerLength = InnerHardel.Length;
        int outerLength = OuterHardel.Length;

        // Levels 1 to 4: both indices come from a fair coin, so with minIneer 0 and maxinner 3
        // only hurdle 0 or hurdle 3 is chosen, never those between.
        if (PlayerPrefs.GetInt("Level") > 0 && PlayerPrefs.GetInt("Level") < 5)
        { 
            // An empty array is skipped rather than indexed.
            if(innerLength > 0)
            {
                int coin = Random.Range(0, 2);
                int innerIndex = (coin == 0) ? minIneer : maxinner;

                InnerHardel[innerIndex].SetActive(true);
            }

            if(outerLength > 0)
            {
                int coin = Random.Range(0, 2);
                int outerIndex = (coin == 0) ? minouter : maxouter;
                OuterHardel[outerIndex].SetActive(true);
            }
          
        }

        if (PlayerPrefs.GetInt("Level") > 4 && PlayerPrefs.GetInt("Level") < 10)
        {
            if (innerLength > 0)
            {
                // Random.Range with int bounds excludes the upper one, so maxinner itself is never
                // chosen here: bounds 1 and 4 give 1, 2 or 3.
                int innerIndex = Random.Range(minIneer, maxinner);
                InnerHardel[innerIndex].SetActive(true);
            }

            if (outerLength > 0)
            {
                int coin = Random.Range(0, 2);
                int outerIndex = (coin == 0) ? minouter : maxouter;
                OuterHardel[outerIndex].SetActive(true);
            }
           
        }

        if (PlayerPrefs.GetInt("Level") > 9 && PlayerPrefs.GetInt("Level") < 15)
        {
            if (innerLength > 0)
            {
                int innerIndex = Random.Range(minIneer, maxinner);
                InnerHardel[innerIndex].SetActive(true);
            }

            if (outerLength > 0)
            {
                int coin = Random.Range(0, 2);
                int outerIndex = (coin == 0) ? minouter : maxouter;
                OuterHardel[outerIndex].SetActive(true);
            }
           
        }

        if (PlayerPrefs.GetInt("Level") > 14 && PlayerPrefs.GetInt("Level") < 20)
        {
            if (innerLength > 0)
            {
                int innerIndex = Random.Range(minIneer, maxinner);
                InnerHardel[innerIndex].SetActive(true);
            }

            if (outerLength > 0)
            {
                int coin = Random.Range(0, 2);
                int outerIndex = (coin == 0) ? minouter : maxouter;
                OuterHardel[outerIndex].SetActive(true);
            }

        }


        // From level 20 the methods swap: inner uses the coin and outer the range, which likewise
        // never yields maxouter.
        if (PlayerPrefs.GetInt("Level") > 19 && PlayerPrefs.GetInt("Level") < 30)
        {
            if (innerLength > 0)
            {
                int coin = Random.Range(0, 2);
                int innerIndex = (coin == 0) ? minIneer : maxinner;

                InnerHardel[innerIndex].SetActive(true);
            }

            if (outerLength > 0)
            {
                int outerIndex = Random.Range(minouter, maxouter);
                OuterHardel[outerIndex].SetActive(true);
            }
        }

        // Levels 30 to 39 use the coin for both.
        if (PlayerPrefs.GetInt("Level") > 29 && PlayerPrefs.GetInt("Level") < 40)
        {
            if (innerLength > 0)
            {
                int coin = Random.Range(0, 2);
                int innerIndex = (coin == 0) ? minIneer : maxinner;

                InnerHardel[innerIndex].SetActive(true);
            }

            if (outerLength > 0)
            {
                int coin = Random.Range(0, 2);
                int outerIndex = (coin == 0) ? minouter : maxouter;
                OuterHardel[outerIndex].SetActive(true);
            }
        }


        // Levels 40 to 59 use the range for inner; outer switches from the coin to the range at
        // 50.
        if (PlayerPrefs.GetInt("Level") > 39 && PlayerPrefs.GetInt("Level") < 50)
        {
            if (innerLength > 0)
            {
                int innerIndex = Random.Range(minIneer, maxinner);
                InnerHardel[innerIndex].SetActive(true);
            }

            if (outerLength > 0)
            {
                int coin = Random.Range(0, 2);
                int outerIndex = (coin == 0) ? minouter : maxouter;
                OuterHardel[outerIndex].SetActive(true);
            }

        }

        if (PlayerPrefs.GetInt("Level") > 49 && PlayerPrefs.GetInt("Level") < 60)
        {
            if (innerLength > 0)
            {
                int innerIndex = Random.Range(minIneer, maxinner);
                InnerHardel[innerIndex].SetActive(true);
            }

            if (outerLength > 0)
            {
                int outerIndex = Random.Range(minouter, maxouter);
                OuterHardel[outerIndex].SetActive(true);
            }

        }

        // From level 60 up, both use the range, with no upper level limit.
        if (PlayerPrefs.GetInt("Level") > 59)
        {
            if (innerLength > 0)
            {
                int innerIndex = Random.Range(minIneer, maxinner);
                InnerHardel[innerIndex].SetActive(true);
            }

            if (outerLength > 0)
            {
                int outerIndex = Random.Range(minouter, maxouter);
                OuterHardel[outerIndex].SetActive(true);
            }

        }



    }
}

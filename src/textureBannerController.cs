/*
 * Activates BannerObject entries one at a time: once the current FullScreenBanner reports
 * IsLouded, the next is activated, stopping at the last.
 */
using UnityEngine;

public class textureBannerController : MonoBehaviour {

    public GameObject[] BannerObject;
    int i;

    void Start()
    {
        BannerObject[i].SetActive(true);
    }

    void Update()
    {
        GameObject Banner = BannerObject[i];
        FullScreenBanner script = Banner.GetComponent<FullScreenBanner>();

        if(script.IsLouded() && i < BannerObject.Length - 1)
        {
            i++;
            BannerObject[i].SetActive(true); 
        }
    }


}

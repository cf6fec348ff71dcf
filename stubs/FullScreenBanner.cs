// Stand-in for the full-screen banner ad component: it shows no ad and reports loaded once started.
using UnityEngine;

public class FullScreenBanner : MonoBehaviour
{
    bool loaded;

    void Start()
    {
        loaded = true;
    }

    public bool IsLouded()
    {
        return loaded;
    }
}

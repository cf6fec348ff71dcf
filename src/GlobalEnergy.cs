using UnityEngine;

public class GlobalEnergy : MonoBehaviour {

    public static GlobalEnergy Instance { get; private set; }

    public int Energy;

    void Awake()
    {
        Instance = this;
        // Read back from the key that GlobalObject.Saver writes.
        Energy = PlayerPrefs.GetInt("Energy", Energy);
    }

}

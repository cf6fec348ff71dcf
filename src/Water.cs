using UnityEngine;

public class Water : MonoBehaviour {
    public float scrollSpeed;
    public Material magma;
    private float offset;

    // Use this for initialization
    void Start () {

        // Uses the shared material, so every renderer using it scrolls together and the offset
        // change persists in the asset.
        magma = GetComponent<Renderer> ().sharedMaterial;
	}
	
	// Update is called once per frame
	void Update () {
        // Offset grows without bound with Time.time; the texture wrap mode governs how it repeats.
        offset = Time.time * scrollSpeed;
        magma.SetTextureOffset("_MainTex", new Vector2(offset, 0));
    }
    
}

/*
 * Supplies reminder texts. GetNexWord walks words in order and saves its position under "Push
 * index", so the sequence continues across launches. It swaps the placeholder for the product name
 * from OSHookBridge, which GetNexTitle also returns.
 */
using UnityEngine;

public class GlobalWord : MonoBehaviour {

    public string[] words;

    public static GlobalWord Instance { get; private set; }


    private string productName;
    private int index = -1;

    private string placeHolder = "_producName_";

    void Awake () {
        // A missing key keeps -1, so the first GetNexWord after a fresh install shows words[0].
        index = PlayerPrefs.GetInt("Push index", index);
        Instance = this;
        productName = OSHookBridge.GetProductName();

	}


    public string GetNexTitle()
    {
        return productName;
    }

    public string GetNexWord()
    {
        index++;
        // Wraps after the last entry: with 3 words, index 2 becomes 3, then 0.
        if(index > words.Length -1)
        {
            index = 0;
        }

        PlayerPrefs.SetInt("Push index",index);

        string word = words[index];
        word = word.Replace(placeHolder, productName);

        return word;
    }


    public string getRandomWord()
    {
        

        int index = Random.Range(0, words.Length);

        return words[index];
        
       
    }
}

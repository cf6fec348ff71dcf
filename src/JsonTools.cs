/*
 * Reads one string by key from the static json text using MiniJSON, parsing the whole text on
 * every call; null json gives null.
 */
using UnityEngine;
using System.Collections;
using MiniJSON;
using System.Collections.Generic;
public class JsonTools {
    public static string json;

    public static string getString(string key)
    {
        if (json != null)
        {
            var dict = Json.Deserialize(json) as IDictionary;

            string retVal =  (string)dict[key];

            return retVal;
            
        }

        return null;
    }
    
}

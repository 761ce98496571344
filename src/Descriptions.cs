using System.Collections.Generic;
using UnityEngine;
using HutongGames.PlayMaker;

public class Descriptions : MonoBehaviour {

    // touchable parts
    private Dictionary<string, string> touchableParts;

    /// <summary>
    /// Static and rebuilt in Start, so any reader must run after this Start has finished or it
    /// finds null or an empty map.
    /// </summary>
    public static Dictionary<string, DefinitionAndFormattedName> partList;

    // Use this for initialization
    void Start () {
        // all a public static dictionary is doing is giving us a way to access something like a "hashmap"
        partList = new Dictionary<string, DefinitionAndFormattedName>();
        // Keys must match the part object names in the scene and the global string variable names,
        // since both lookups use the same key.
        touchableParts = new Dictionary<string, string>()
        {
            // we can use these dictionaries and "add" just like our lists, but we give the data to them in pairs
            // this is the method we normally use, we define our pairs, then move them into the main dictionary
            {"A", "A (Garboard) Strakes"},
            {"C", "Bilge Strakes"},
            {"G", "Sheer Strakes"},
            {"DECK_BEAM", "Deck Beams"},
            {"DECK_STRINGERS", "Deck Stringers"},
            {"BULKHEAD", "Bulkhead"},
            {"BULWARK", "Bulwark"},
            {"BUTT", "Butts"},
            {"SEAM", "Seams"},
            {"FLOOR", "Floor" },
            {"GIRDER", "Girders"},
            {"LONGITUDINAL", "Longitudinal"},
            {"DECK_PLATING", "Deck Plating"},
            {"INNER_BOTTOM_PLATING", "Inner Bottom Plating"},
            {"STANCHION", "Stanchions" },
            {"TRANSVERSE_FRAME", "Transverse"},
            {"KEEL", "Keel"},
        };

        // the definitions are read from the global string variables named after each part
        foreach(KeyValuePair<string, string> pair in touchableParts)
        {
            // Each key must exist as a global string variable; the definition text is taken from
            // there, not from this file.
            string tempDef = FsmVariables.GlobalVariables.GetFsmString(pair.Key).Value;
            // Add throws on a duplicate key; partList is made anew at the top of Start, so a second
            // Start adds each key once again.
            partList.Add(pair.Key, new DefinitionAndFormattedName(tempDef, pair.Value));

        }
    }

    public struct DefinitionAndFormattedName
    {
        public string definition;
        public string formattedName;
        public DefinitionAndFormattedName(string def, string name)
        {
            definition = def;
            formattedName = name;
        }
    }
}

using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

//this script handles the list on the left
public class ScavengerHuntList : MonoBehaviour {
    public List<string> list;
    public Transform listParent;
    public GameObject prefab;
    public GameObject scriptHolder;
    //This script is kind of built off of the ScavengerHuntTouchScript and references the variable below.
    private ScavengerHuntTouch scav;
    //These variables are for spacing out the items in the list as it is generated from Project 503
    public float spacing;
    public float prefabHeight;

    /// <summary>
    /// Reads the scrambled list from ScavengerHuntTouch, so that component's OnEnable must have run
    /// first in the same frame.
    /// </summary>
    private void OnEnable()
    {
        list = new List<string>();
        scav = scriptHolder.GetComponent<ScavengerHuntTouch>();
        //set the local list to the variable from Project 503 (the randomized list of correct answers)
        list = scav.fullScrambledList;

        // following is some code that creates the list items based off of the list variable from the scavenger hunt touch script
        float count = 0;
        foreach (string item in list)
        {
            // Row i sits at -(i*h + spacing + h/2); e.g. h=50, spacing=10 puts row 0 at -35 and
            // row 1 at -85.
            float yVal = -(count * prefabHeight + spacing + (prefabHeight / 2));
            GameObject tempObject = Instantiate(prefab, listParent);
            // The x of 355 is a fixed anchored offset inside listParent.
            Vector2 loc = new Vector2(355, yVal);
            tempObject.GetComponent<RectTransform>().anchoredPosition = loc;
            tempObject.GetComponentInChildren<Text>().text = item;
            count += 1;
            Debug.Log(count.ToString());
        }
        Debug.Log(scav.partList.Count);
    }
}

/*
 * Each frame, sets the content child's width to 24 percent of testScreenSize minus
 * paddingMultiplier percent of it, keeping its height.
 */
using UnityEngine;

public class ChildScaler : MonoBehaviour
{
    public GameObject contentChild;
    public int paddingMultiplier;
    public int testScreenSize;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
        float width = testScreenSize; 
        // For example, 1000 and 2 give 240 - 20 = 220.
        float buttonWidth = width / 100 * 24;
        float padding = width / 100 * paddingMultiplier;
        RectTransform rect = contentChild.GetComponent<RectTransform>();
        rect.sizeDelta = new Vector2(buttonWidth-padding, rect.sizeDelta.y);
    }
}

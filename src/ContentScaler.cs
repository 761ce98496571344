using UnityEngine;

/// <summary>
/// Grows the holder's height with its child count every frame.
/// </summary>
public class ContentScaler : MonoBehaviour {
    public GameObject contentHolder;
    public int childSize;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
        int childVal = contentHolder.transform.childCount;
        RectTransform rect = contentHolder.GetComponent<RectTransform>();
        // One extra childSize is reserved beyond the children, e.g. 5 children of 100 give a
        // height of 600.
        rect.sizeDelta = new Vector2(rect.sizeDelta.x, childSize + childVal*childSize);
        
	}
}

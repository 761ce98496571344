using UnityEngine;

/// <summary>
/// Places the panel just right of both title tabs.
/// </summary>
public class AdjustPanel : MonoBehaviour {

    private TitleLength titleLength;

    public GameObject titleParent;
    public GameObject panel;

    public float pad;

    private Vector2 sizeDelta;
    private Vector2 sizeDeltaSub;

	// Use this for initialization
	void Start () {
        // titleParent must carry a TitleLength component.
        titleLength = titleParent.GetComponent<TitleLength>();
    }
	
	// Update is called once per frame
	void Update () {
        // update this panel's offset left (x index) with titleLength's objectRectTransform.width+
        // titlelenth's objectRectTransform2.width

        sizeDelta = titleLength.objectRectTransform.sizeDelta;
        // Reads values that TitleLength sets in its own Update, so the order of the two Updates
        // can leave this one frame behind.
        sizeDeltaSub = titleLength.objectRectTransform2.sizeDelta;

        // e.g. widths 300 and 200 with pad 20 set the left offset to 520.
        float xTranslation = sizeDelta.x + sizeDeltaSub.x + pad;
        RectTransform rectTransform = panel.GetComponent<RectTransform>();
        // The bottom offset is fixed at 10.
        rectTransform.offsetMin = new Vector2(xTranslation, 10);
        
    }
}

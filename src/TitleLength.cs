using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Sizes the title and subtitle tabs from their character counts, rebuilt every frame.
/// </summary>
public class TitleLength : MonoBehaviour {

    public Text textTitle;
    public Text textSubtitle;

    public GameObject tabTop;
    public GameObject tabBottom;

    // public variables to hold the tab width adjustments
    public int tabWidth;
    public int tabWidth2;

    // a multiplier if we need to adjust it by a ratio
    public float multiplier;

    // we create variables so that we can adjust the size in the editor
    public RectTransform titleRectTransform;
    public RectTransform objectRectTransform;

    // we add horizontal spacers to the subtitle and adjust that last set of spacers
    public RectTransform subtitleRectTransform;
    public RectTransform objectRectTransform2;



    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
        // we start by getting the length of the character array of the title variable
        int titleCharLength = textTitle.text.Length;

        titleRectTransform = textTitle.GetComponent<RectTransform>();
        // The width is an estimate from character count, e.g. 10 characters times 12 gives 120
        // units.
        titleRectTransform.sizeDelta = new Vector2(titleCharLength*multiplier, titleRectTransform.sizeDelta.y);

        // we access the top object first as it contains the title and the sublength
        objectRectTransform = tabTop.GetComponent<RectTransform>();
        objectRectTransform.sizeDelta = new Vector2(tabWidth + titleCharLength * multiplier, objectRectTransform.sizeDelta.y);

        // we repeat the process for the subtitle
        int subCharLength = textSubtitle.text.Length;
        subtitleRectTransform = textSubtitle.GetComponent<RectTransform>();
        subtitleRectTransform.sizeDelta = new Vector2(subCharLength * multiplier, subtitleRectTransform.sizeDelta.y);

        // and then we access the bottom one to adjust it's width off of the titlebox and the bottom spacer length
        if (subCharLength >0)
        {
            objectRectTransform2 = tabBottom.GetComponent<RectTransform>();
            objectRectTransform2.sizeDelta = new Vector2(tabWidth2 + 80 + subCharLength * multiplier, objectRectTransform2.sizeDelta.y);
        }
        else
        {
            objectRectTransform2 = tabBottom.GetComponent<RectTransform>();
            objectRectTransform2.sizeDelta = new Vector2(tabWidth2 + subCharLength * multiplier, objectRectTransform2.sizeDelta.y);
        }
    }
}

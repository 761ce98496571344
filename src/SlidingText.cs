/*
 * Scrolls a text element leftward inside a panel, marquee style, pausing at the start position for
 * holdtime seconds before each pass.
 */
using UnityEngine;
using UnityEngine.UI;

public class SlidingText : MonoBehaviour
{
    public Text myText;
    public GameObject parentPanel;

    public float holdtime;
    public float scrollSpeed;
    public float charWidth;

    private bool hold;
    private float timer;

    // Use this for initialization
    void Start()
    {
        hold = true;
        timer = 0;
    }

    // Update is called once per frame
    void Update()
    {
        Vector2 currentPos = myText.rectTransform.anchoredPosition;
        // Text width is estimated from the character count plus two characters of margin; for
        // example, 10 characters at charWidth 8 gives 96.
        float tWidth = charWidth * myText.text.Length + 2 * charWidth;
        float pWidth = parentPanel.GetComponent<RectTransform>().rect.width;

        if (hold)
        {
            if (timer < holdtime)
                timer += Time.deltaTime;
            else
            {
                timer = 0.0f;
                hold = false;
            }
        }
        else
        {
            // Scrolling runs only while the text is wider than the panel and its position has not
            // yet passed -tWidth; after that, ResetScroll restarts the hold.
            if (currentPos.x > -tWidth && tWidth > pWidth)
            {
                myText.rectTransform.anchoredPosition = new Vector2(currentPos.x - scrollSpeed * Time.deltaTime, currentPos.y);
            }
            else if (tWidth >= pWidth)
                ResetScroll();
        }
    }

    public void ResetScroll()
    {
        myText.rectTransform.anchoredPosition = new Vector2(0, 0);
        timer = 0.0f;
        hold = true;
    }
}

using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using HutongGames.PlayMaker;

//this is almost a copy of the ModelTouchInteractionScript
/// <summary>
/// Each tapped part is matched against the current target from a shuffled list; hits turn
/// green, misses turn red.
/// </summary>
public class ScavengerHuntTouch : MonoBehaviour {
    public Text debugText;
    public Canvas canvas;
    public Material correctMaterial;
    public Material incorrectMaterial;
    public GameObject ship;
    //This is a list of the parts, these are finalized Unity object names
    public List<string> partList;
    public List<string> foundList;//used to show what names an item has been highlighthed when the button is pressed
    public List<string> fullScrambledList;

    private GameObject previousPart;
    private Material[] oldMaterials;
    private List<Material> shipMaterials;
    private int count;
    private int numParts;

    GraphicRaycaster gRC;
    EventSystem eS;
    PointerEventData pED;

    private string currentPart = "";

    //variables for the spacing of the list number items
    public Transform listParent;
    public GameObject prefab;
    public float spacing;
    public float prefabHeight;

    // Use this for initialization
    void Start () {
        eS = GetComponent<EventSystem>();
        gRC = canvas.GetComponent<GraphicRaycaster>();

    }
    //Was not working in the Start function, so taking out. Had to be triggered. You don't necessarily need to do this, especially considering the limited number of things we're asking you to do
    private void OnEnable()
    {
        count = 0;
        SaveAllMaterials();
        partList = new List<string>();
        foundList = new List<string>();
        // Replaced a few lines below by the shuffled partList object itself, so the two names
        // point to one list.
        fullScrambledList = new List<string>();
        //Linked the touchable parts dictionary to the partList List from Project 503 and the code behind it.
        foreach (KeyValuePair<string, Descriptions.DefinitionAndFormattedName> pair in Descriptions.partList)
        {
            partList.Add(pair.Key);
        }
        //Shuffling the parts in partList
        partList.Shuffle();
        //Moved this here from below. Please note this is the OnEnable function and not the Start function
        fullScrambledList = partList;
        numParts = partList.Count;
        // Throws if Descriptions.partList is empty or has not been built yet.
        currentPart = partList[0];

        //items are added to the list dynamically based on the number of parts in the shuffled list
        float itemCount = 0;
        foreach (string item in fullScrambledList)
        {
            float yVal = -(itemCount * prefabHeight + spacing + (prefabHeight / 2));
            // Row i of listParent must line up with index i of the shuffled order, which
            // GetChild(count) depends on later.
            GameObject tempObject = Instantiate(prefab, listParent);
            Vector2 loc = new Vector2(355, yVal);
            tempObject.GetComponent<RectTransform>().anchoredPosition = loc;
            tempObject.GetComponentInChildren<Text>().text = GetPartFormattedName(item);
            itemCount += 1;
        }
        //change the color of the first element. Everything is hard coded and the location is decided based on how the items load into the UI
        listParent.transform.GetChild(0).GetComponentInChildren<Text>().color = Color.white;

    }
    private void FixedUpdate()
    {
        if (FsmVariables.GlobalVariables.GetFsmBool("SubtitleOn").Value)
        {
            debugText.text = GetPartFormattedName(currentPart);
        }
        else
        {
            debugText.text = "";
        }

        // count is the number found so far; once it reaches numParts taps are ignored and the game
        // is done.
        if (count < numParts)
        {
            if (!FsmVariables.GlobalVariables.GetFsmBool("IsModel").Value && Input.touchCount > 0)
            {
                Touch myTouch = Input.GetTouch(0);

                Vector3 touchPositionFinal = Camera.main.ScreenToViewportPoint(myTouch.position);

                pED = new PointerEventData(eS);
                pED.position = myTouch.position;
                List<RaycastResult> results = new List<RaycastResult>();
                gRC.Raycast(pED, results);
                bool touchingUI = results.Count > 0;
                RaycastHit hit;

                //checks which part gets clicked on
                if (Physics.Raycast(Camera.main.ScreenPointToRay(myTouch.position), out hit) && !touchingUI)
                {
                    //this is the script that highlights the objects if they are correct, or red if the player clicks a wrong one
                    GameObject tempParentObject = hit.collider.transform.parent.gameObject;

                    // A repeated tap on the same object is ignored, so a wrong pick stays red
                    // until another part is tapped.
                    bool isDifferent = (((previousPart == null) || (previousPart.name != tempParentObject.name)));

                    if (isDifferent)
                    {
                        // Found parts keep their green, and only a wrong pick that was saved gets
                        // restored.
                        if (previousPart != null && !foundList.Contains(previousPart.name))
                        {
                            RevertColors(previousPart);
                        }
                        if (tempParentObject.name == currentPart)
                        {
                            // The green is applied without saving, so the materials come back only
                            // through RevertAllMaterials.
                            Change(tempParentObject, correctMaterial);
                            //Change to Green
                            listParent.transform.GetChild(count).GetComponentInChildren<Text>().color = Color.green;
                            count += 1;
                            //If the number is less than the number of variables in an answer key, updates the answer key list when a correct answer is selected
                            if (count < numParts)
                            {
                                listParent.transform.GetChild(count).GetComponentInChildren<Text>().color = Color.white;
                                //Change to White
                            }

                            foundList.Add(currentPart);

                            // The target is always at index 0, so removing it moves on to the
                            // next.
                            partList.RemoveAt(0);

                            currentPart = partList.Count > 0 ? partList[0] : "";
                        }
                        else
                        {
                            if (!foundList.Contains(tempParentObject.name))
                            {
                                SaveAndChange(tempParentObject, incorrectMaterial);
                            }
                        }

                        previousPart = tempParentObject;
                    }
                }
            }
        }
        else
        {
            debugText.text = "COMPLETE!";
        }
    }

    /// <summary>
    /// oldMaterials holds the last red pick's materials, so this is right only for the object
    /// passed to SaveAndChange.
    /// </summary>
    void RevertColors(GameObject parentObject)
    {
        Renderer[] m_Renderers = parentObject.GetComponentsInChildren<Renderer>();
        for (int j = 0; j < m_Renderers.Length; j++)
        {
            m_Renderers[j].material = oldMaterials[j];
        }
    }

    void SaveAndChange(GameObject parentObject, Material material)
    {
        Renderer[] m_Renderers = parentObject.GetComponentsInChildren<Renderer>();

        oldMaterials = new Material[m_Renderers.Length];
        for (int j = 0; j < oldMaterials.Length; j++)
        {
            oldMaterials[j] = m_Renderers[j].material;
            m_Renderers[j].material = material;
        }
    }

    void Change(GameObject parentObject, Material material)
    {
        Renderer[] m_Renderers = parentObject.GetComponentsInChildren<Renderer>();
        foreach (Renderer entry in m_Renderers)
        {
            entry.material = material;
        }
    }

    /// <summary>
    /// Saved in GetComponentsInChildren order, which RevertAllMaterials assumes matches a walk
    /// three levels deep.
    /// </summary>
    void SaveAllMaterials()
    {
        Renderer[] shipRenderers = ship.GetComponentsInChildren<Renderer>();

        shipMaterials = new List<Material>();
        foreach (Renderer entry in shipRenderers)
        {
            shipMaterials.Add(entry.material);
        }
    }

    /// <summary>
    /// Expects each renderer exactly three levels under ship, each with a Renderer; any other
    /// layout puts materials out of step or throws.
    /// </summary>
    void RevertAllMaterials()
    {
        int count = 0;
        foreach (Transform grand1 in ship.transform)
        {
            foreach (Transform grand2 in grand1.transform)
            {
                foreach (Transform grand3 in grand2.transform)
                {
                    grand3.GetComponent<Renderer>().material = shipMaterials[count];
                    count += 1;
                }

            }
        }
        Debug.Log(count.ToString() + " parts were accesssed");
    }

    /// <summary>
    /// Clears the list rows so the next OnEnable builds fresh ones and the GetChild indices start
    /// from zero.
    /// </summary>
    private void OnDisable()
    {
        RevertAllMaterials();
        previousPart = null;
        foreach (Transform child in listParent.transform)
        {
            Destroy(child.gameObject);
        }
    }
    //Converts final code into user friendly code
    string GetPartFormattedName(string inputString)
    {
        Descriptions.DefinitionAndFormattedName outputValue;
        if (Descriptions.partList.TryGetValue(inputString, out outputValue))
        {
            return outputValue.formattedName;
        }
        else
        {
            return "part not found in dictionary";
        }
    }
}

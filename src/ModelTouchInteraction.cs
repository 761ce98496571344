/*
 * On each physics step, when the global "IsModel" flag is false and a touch is present, casts a
 * ray from the first touch. Unless that touch lands on the canvas UI, the hit collider's parent
 * becomes the selected part. On a newly selected part, it restores the previous part's materials
 * and swaps the new part's renderers to the highlight material. It then fills the definition and
 * title texts from the shared Descriptions.partList. oldMaterials holds only one part's originals,
 * so RevertColors must run on the previous part before SaveAndHighlight overwrites the array.
 * Disabling restores the last part and clears the selection.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using HutongGames.PlayMaker;

public class ModelTouchInteraction : MonoBehaviour {
    // generic text object to update on screen, depending on what needs it, and what text we give it
    public Text debugText;
    // we can also input our subtitle text
    public Text subTitleText;
    // used for highlghting when a model is displayed
    // we do not adjust the fonts or colors, we change the materials on the renderers
    public Material highlightMaterial;
    public Canvas canvas;
    public GameObject panel;

    /// <summary>
    /// Part whose renderers currently show the highlight material; null when nothing is selected.
    /// </summary>
    private GameObject previousPart;
    private SlidingText slidingText;

    /// <summary>
    /// Original materials of previousPart's renderers, in the order GetComponentsInChildren returns
    /// them, which RevertColors relies on.
    /// </summary>
    private Material[] oldMaterials;
    string mySubtitle;

    GraphicRaycaster gRC;
    EventSystem eS;
    PointerEventData pED;
    private bool showDef; // boolean to toggle definition panel

    // Use this for initialization
    void Start () {
        eS = GetComponent<EventSystem>();
        gRC = canvas.GetComponent<GraphicRaycaster>();

        showDef = false;

        slidingText = panel.GetComponentInChildren<SlidingText>();

    }

    private void FixedUpdate()
    {
        if (!FsmVariables.GlobalVariables.GetFsmBool("IsModel").Value && Input.touchCount > 0)
        {
            Touch myTouch = Input.GetTouch(0);

            Vector3 touchPositionFinal = Camera.main.ScreenToViewportPoint(myTouch.position);

            pED = new PointerEventData(eS);
            pED.position = myTouch.position;
            List<RaycastResult> results = new List<RaycastResult>();
            gRC.Raycast(pED, results);
            // Any hit on the canvas blocks selection, so taps on the panel do not pick parts
            // behind it.
            bool touchingUI = results.Count > 0;
            RaycastHit hit;
            
            if (Physics.Raycast(Camera.main.ScreenPointToRay(myTouch.position), out hit) && !touchingUI)
            {
                // Selection works on the collider's parent, whose name is the key looked up in
                // Descriptions.partList.
                GameObject tempParentObject = hit.collider.transform.parent.gameObject;

                // Parts are compared by name, so tapping the same part again does nothing.
                bool isDifferent = (((previousPart == null) || (previousPart.name != tempParentObject.name)));

                if(isDifferent)
                {
                    // The panel is only switched on at the first selection.
                    if(!showDef)
                    {
                        panel.SetActive(true);
                        showDef = true;
                    }

                    if(previousPart != null)
                    {
                        RevertColors(previousPart);
                    }
                    
                    SaveAndHighlight(tempParentObject);

                    // getting the description
                    Descriptions.DefinitionAndFormattedName aDescription = GetPartDescription(tempParentObject.name, Descriptions.partList);
                    debugText.text = aDescription.definition;

                    // must reset the scroller or else the text will be rendered at it's scroll location
                    slidingText.ResetScroll();

                    // getting the title
                    subTitleText.text = aDescription.formattedName;

                    previousPart = tempParentObject;
                }
            }
        }
    }

    void RevertColors(GameObject parentObject)
    {
        if(parentObject != null)
        {
            Renderer[] m_Renderers = parentObject.GetComponentsInChildren<Renderer>();
            for (int j = 0; j < m_Renderers.Length; j++)
            {
                m_Renderers[j].material = oldMaterials[j];
            }
        }
    }

    void SaveAndHighlight(GameObject parentObject)
    {
        Renderer[] m_Renderers = parentObject.GetComponentsInChildren<Renderer>();

        oldMaterials = new Material[m_Renderers.Length];
        for (int j = 0; j < oldMaterials.Length; j++)
        {
            oldMaterials[j] = m_Renderers[j].material;
            m_Renderers[j].material = highlightMaterial;
        }
    }

    /// <summary>
    /// Names missing from the dictionary fall back to a generic strakes entry instead of failing.
    /// </summary>
    Descriptions.DefinitionAndFormattedName GetPartDescription(string partName, Dictionary<string, Descriptions.DefinitionAndFormattedName> partDict)
    {
        Descriptions.DefinitionAndFormattedName outputValue;

        if (partDict.TryGetValue(partName, out outputValue))
        {
            return outputValue;
        }
        else
        {
            return new Descriptions.DefinitionAndFormattedName("Strakes are welded rows of plating that make up the hull. Strakes are labelled alphabetically, starting with the strake directly adjacent to the centerline.", "Strakes");
        }
    }

    private void OnDisable()
    {
        // RevertColors does nothing when previousPart is null, as before any selection.
        RevertColors(previousPart);
        previousPart = null;
    }
}

using UnityEngine;

public class HighlightChildrenOnEnable : MonoBehaviour {

    //used for highlghting when "show all" is pressed
    public Material highlightMaterial;
    private Material[] oldMaterials;
    
    /// <summary>
    /// Materials are saved by renderer index, so the child renderers must be in the same order and
    /// the same count on disable for the restore to match.
    /// </summary>
    void OnEnable()
    {
        //This function is called immediately after the object enables
        Renderer[] m_Renderers = gameObject.GetComponentsInChildren<Renderer>();

        // Reading .material gives each renderer its own material instance, and that instance is
        // what gets saved.
        oldMaterials = new Material[m_Renderers.Length];
        for (int j = 0; j < oldMaterials.Length; j++)
        {
            oldMaterials[j] = m_Renderers[j].material;
            m_Renderers[j].material = highlightMaterial;
        }
    }
    
    void OnDisable()
    {
        Renderer[] m_Renderers = gameObject.GetComponentsInChildren<Renderer>();
        for (int j = 0; j < m_Renderers.Length; j++)
        {
            m_Renderers[j].material = oldMaterials[j];
        }
    }
}

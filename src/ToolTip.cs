/*
 * Keeps one tooltip for the scene in a static field so other scripts can reach it without a
 * reference. It hides itself in Start, shows given text on a background sized to fit, and follows
 * the mouse while active.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class ToolTip : MonoBehaviour
{
    private static ToolTip instance;

    [SerializeField] private RectTransform canvasRectTransform;
    private TextMeshProUGUI textMeshPro;
    private RectTransform backgroundRectTransform;
    private RectTransform rectTransform;
    
    private void Awake()
    {
        instance = this;
        backgroundRectTransform = transform.Find("Background").GetComponent<RectTransform>();
        textMeshPro = transform.Find("Text").GetComponent<TextMeshProUGUI>();

        rectTransform = transform.GetComponent<RectTransform>();
        
    }

    void ShowTooltip(string tooltipString)
    {
        gameObject.SetActive(true);
        
        textMeshPro.SetText(tooltipString);
        // Makes TextMeshPro rebuild now, so GetRenderedValues measures the new string rather than
        // the previous one.
        textMeshPro.ForceMeshUpdate();

        Vector2 textSize = textMeshPro.GetRenderedValues(false);
        Vector2 paddingSize = new Vector2(8, 8);

        backgroundRectTransform.sizeDelta = textSize + paddingSize;
           
        
    }
    void HideTooltip()
    {
        gameObject.SetActive(false);
    }

    public static void ShowTooltip_Static(string tooltipString)
    {
        instance.ShowTooltip(tooltipString);
    }

    public static void HideTooltip_Static(string tooltipString)
    {
        instance.HideTooltip();
    }


     // Update is called once per frame
    void Update()
    {
        // Divides screen pixels by the canvas scale to get canvas units; for example, a mouse at
        // (400, 300) with scale 2 gives (200, 150).
        rectTransform.anchoredPosition = Input.mousePosition / canvasRectTransform.localScale.x;
    }

    private void Start()
    {
        gameObject.SetActive(false);
    }
}

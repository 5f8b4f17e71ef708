/*
 * Shows the hovered object's own name as the tooltip text on pointer enter and hides the tooltip
 * on pointer exit.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.EventSystems;

public class TooltipsTexts : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    public void OnPointerEnter(PointerEventData pointerEventData)
    {
        ToolTip.ShowTooltip_Static(gameObject.name);
    }

    public void OnPointerExit(PointerEventData pointerEventData)
    {
        ToolTip.HideTooltip_Static(gameObject.name);
    }
}

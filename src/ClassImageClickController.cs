/*
 * Forwards a click on a class image to ClassSelectController with this object's ClassOption.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ClassImageClickController : MonoBehaviour, IPointerClickHandler
{
    public ClassOption classOption;

    public void OnPointerClick(PointerEventData eventData)
    {
        ClassSelectController.instance.SelectClassClick(classOption);
    }
}

/*
 * Two pointer-click handlers: one pauses the battle through GameManager, the other toggles
 * background music through AudioManager.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class PauseButotonClick : MonoBehaviour, IPointerClickHandler
{
    public void OnPointerClick(PointerEventData eventData)
    {
        GameManager.instance.PauseBattle();
    }


}

public class BGMClick : MonoBehaviour, IPointerClickHandler
{
    public void OnPointerClick(PointerEventData eventData)
    {
        AudioManager.instance.ToggleBGM();
    }
}

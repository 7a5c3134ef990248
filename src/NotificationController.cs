/*
 * Singleton that opens the notification panel through UIManager and writes a message into its text
 * field.
 */
using UnityEngine;
using TMPro;

public class NotificationController : MonoBehaviour
{
    public static NotificationController instince;
    public TextMeshProUGUI messageDisplay;

    private void Awake()
    {
        if (instince == null)
        {
            instince = this;
        }
    }

    public void DisplayNoitification(string message)
    {
        UIManager.instance.ShowNotification();
        messageDisplay.text = message;
    }
}

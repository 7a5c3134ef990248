using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Mirrors one ATBController as a radial or horizontal fill.
/// </summary>
public class ATBUIController : MonoBehaviour
{
    public ATBController atbController;
    public Image fillImage;
    // Start is called before the first frame update
    void Start()
    {
        if(fillImage != null)
        {
            fillImage.fillAmount = 0;
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Fill is current over target, e.g. 1.5 of 3 gives 0.5; a target of zero gives a
        // non-finite value.
        fillImage.fillAmount = atbController.currentATB / atbController.targetATB;
    }
}

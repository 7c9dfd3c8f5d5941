/*
 * Drives the vehicle's light and horn buttons. Each of the four toggle methods flips its bool,
 * shows or hides its lights, and tints its button yellow when on and white when off. A coroutine
 * started from Start flips the indicator and reverse Light components every 0.7 seconds for the
 * component's lifetime, whether or not their objects are active.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ExtraControls : MonoBehaviour
{
    public GameObject headlights;
    public GameObject leftIndicator;
    public GameObject rightIndicator;
    public GameObject reverseLight1;
    public GameObject reverseLight2;

    public GameObject reverseLightParent;
    public GameObject leftIndicatorButton;
    public GameObject rightIndicatorButton;
    public GameObject reverseLightsButton;
    public GameObject headLightsButton;
    bool isHeadLightsOn, isLeftIndicatorOn, IsRightIndicatorOn, IsReversLightsOn;

    public GameObject hornSound;

    /// <summary>
    /// Because Start returns IEnumerator it runs as a coroutine, and the loop never ends. It
    /// toggles Light components rather than objects, so blinking continues while they are hidden
    /// and shows as soon as a button activates them.
    /// </summary>
    IEnumerator Start()
    {
        while (true)
        {
            yield return new WaitForSeconds(0.7f);

            leftIndicator.GetComponent<Light>().enabled = !leftIndicator.GetComponent<Light>().enabled;
            rightIndicator.GetComponent<Light>().enabled = !rightIndicator.GetComponent<Light>().enabled;
            reverseLight1.GetComponent<Light>().enabled = !rightIndicator.GetComponent<Light>().enabled;
            reverseLight2.GetComponent<Light>().enabled = !rightIndicator.GetComponent<Light>().enabled;
        }
    }

    void Update()
    {

    }

    public void HeadLightsControls()
    {
        if (isHeadLightsOn)
        {
            headLightsButton.GetComponent<Image>().color = Color.white;
            headlights.SetActive(false);
            isHeadLightsOn = false;
        }
        else
        {
            headLightsButton.GetComponent<Image>().color = Color.yellow;
            headlights.SetActive(true);
            isHeadLightsOn = true;
        }
    }
    /// <summary>
    /// While the left indicator is on, the right indicator button is disabled, so both indicators
    /// cannot be on at once; RightIndicatorControls mirrors this.
    /// </summary>
    public void LeftIndicatorControls()
    {
        if (isLeftIndicatorOn)
        {
            leftIndicator.SetActive(false);
            leftIndicatorButton.GetComponent<Image>().color = Color.white;
            isLeftIndicatorOn = false;
            rightIndicatorButton.GetComponent<Button>().enabled = true;
        }
        else
        {
            leftIndicator.SetActive(true);
            leftIndicatorButton.GetComponent<Image>().color = Color.yellow;
            isLeftIndicatorOn = true;
            rightIndicatorButton.GetComponent<Button>().enabled = false;
        }

    }
    public void RightIndicatorControls()
    {
        if (IsRightIndicatorOn)
        {
            rightIndicatorButton.GetComponent<Image>().color = Color.white;
            rightIndicator.SetActive(false);
            IsRightIndicatorOn = false;
            leftIndicatorButton.GetComponent<Button>().enabled = true;
        }
        else
        {
            rightIndicatorButton.GetComponent<Image>().color = Color.yellow;
            rightIndicator.SetActive(true);
            IsRightIndicatorOn = true;
            leftIndicatorButton.GetComponent<Button>().enabled = false;
        }
    }
    /// <summary>
    /// Shows or hides both reverse lights through their shared parent; the coroutine keeps blinking
    /// the children.
    /// </summary>
    public void ReverseLightsControls()
    {
        if (IsReversLightsOn)
        {
            reverseLightsButton.GetComponent<Image>().color = Color.white;
            reverseLightParent.SetActive(false);
            IsReversLightsOn = false;
        }
        else
        {
            reverseLightsButton.GetComponent<Image>().color = Color.yellow;
            reverseLightParent.SetActive(true);
            IsReversLightsOn = true;
        }
    }
    /// <summary>
    /// AudioSource.Play restarts the horn from the beginning if it is already playing.
    /// </summary>
    public void HornControls()
    {
        hornSound.GetComponent<AudioSource>().Play();
    }
}

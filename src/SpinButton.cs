/*
 * A wheel-of-fortune button that tints its material to show availability and switches between
 * spin, done and video-ad layouts.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class SpinButton : WheelOfFortuneButton
{
    public Color EnabledColor;
    public Color DisabledColor;
    [SerializeField]
    public GameObject ContainerSpin;
    [SerializeField]
    public GameObject ContainerDone;
    [SerializeField]
    public GameObject ContainerVideoAds;

    public Text spinText;
    public Text doneText;

    public enum State
    {
        Spin,
        Done,
        FreeSpin,

        VideoAds,
    }

    private Renderer _renderer;

    public override void SetAvailability(bool available)
    {
        base.SetAvailability(available);

        // The renderer is looked up on first use and cached for later calls.
        if (_renderer == null)
            _renderer = GetComponent<Renderer>();

        // Tweens to the target color over one second instead of switching at once.
        _renderer.material.DOColor(available == false ? DisabledColor : EnabledColor, 1);
    }

    public void SetState(State state, string text)
    {
        // Each state shows exactly one of the three containers; FreeSpin uses the same Done
        // container and doneText as Done, and VideoAds ignores the text argument.
        switch (state)
        {
            case State.Spin:
                ContainerSpin.SetActive(true);
                ContainerDone.SetActive(false);
                ContainerVideoAds.SetActive(false);
                spinText.text = text;
                break;
            case State.Done:
                ContainerSpin.SetActive(false);
                ContainerDone.SetActive(true);
                ContainerVideoAds.SetActive(false);
                doneText.text = text;
                break;
            case State.FreeSpin:
                ContainerSpin.SetActive(false);
                ContainerDone.SetActive(true);
                ContainerVideoAds.SetActive(false);
                doneText.text = text;
                break;
            case State.VideoAds:
                ContainerSpin.SetActive(false);
                ContainerDone.SetActive(false);
                ContainerVideoAds.SetActive(true);
                break;
        }
    }
}

/*
 * Shows one wheel-of-fortune prize slice: it holds a prize, displays its name and prefab, and runs
 * the reveal and collect sequence. Popup marks this slice as the shown instance, starts the
 * SliceAnimator fly-in, which enables the collider when it ends, fades the child background in,
 * and schedules an automatic pick. ApplyPrize applies the prize, clears the shown instance, and
 * starts the shrink animation and background fade-out. SetPrize must run before UpdatePrize or any
 * display update, because the name text is read from the stored prize.
 */
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Slice : MonoBehaviour
{
    public Transform Parent2D;
    public Transform Parent3D;
    public UnityEngine.UI.Text PrizeText;
    public Renderer SliceRenderer;
    public SliceAnimator SliceAnimator;

    /// <summary>
    /// Seconds between Popup and the automatic pick in AutoPickProcess; the fly-in runs at the same
    /// time, not before this delay starts.
    /// </summary>
    private const float autoPickTime = 1.5f;
    /// <summary>
    /// Distinguish Apply calling & Animation calling.
    /// </summary>
    private bool _isInCoroutine;
    private PrizeBase _prize;
    /// <summary>
    /// Static, so every slice shares it; Popup sets it and ApplyPrize clears it, leaving null when
    /// no slice is up.
    /// </summary>
    private static Slice _shownInstance;

    private Image backgroundImage;

    private void Awake()
    {
        // Includes inactive children, because the background stays deactivated until
        // BackgroundFadeIn turns it on; the first Image named exactly Background is kept.
        Image[] images = gameObject.GetComponentsInChildren<Image>(true);
        foreach(Image image in images)
        {
            if(image.name.Equals("Background"))
            {
                backgroundImage = image;
                break;
            }
        }

        if(backgroundImage == null)
        {
            Debug.LogError("Slice background image not found!");
        }
    }

    public static Slice GetShownSlice()
    {
        return _shownInstance;
    }

    public void Activate()
    {
        // Called by SliceAnimator when the fly-in tween ends, so taps register only after the
        // slice has arrived.
        GetComponent<BoxCollider>().enabled = true;
    }

    public void ApplyPrize()
    {
        // _isInCoroutine is set here and nothing in this class clears it, so a second call,
        // whether from a tap or the auto pick, returns without applying the prize again.
        if (_isInCoroutine)
        {
            return;
        }
        _isInCoroutine = true;

        // Prevent null reference if somehow player picked Slice too fast!
        if (_prize != null)
        {
            _prize.Apply();
        }
        // Cleared before the animations start, so GetShownSlice returns null as soon as the prize
        // is applied.
        _shownInstance = null;

        StartCoroutine(SliceAnimator.PlayApplyPrizeRoutine());

        //// Background dimmer
        StartCoroutine(BackgroundFadeOut());
    }

    public void SetPrize(PrizeBase prize)
    {
        _prize = prize;

        UpdateDisplayName();

        // GetPrefabPath names an asset under a Resources folder; if nothing loads, only the name
        // text is shown.
        GameObject prefab = Resources.Load<GameObject>(_prize.GetPrefabPath());
        if (prefab != null)
        {
            // Two-dimensional prefabs go under Parent2D; 3D and costume prefabs go under Parent3D.
            switch (_prize.GetPrefabType())
            {
                case PrizeBase.PrefabType.TwoD:
                    Instantiate(prefab, Parent2D);
                    break;
                case PrizeBase.PrefabType.ThreeD:
                    Instantiate(prefab, Parent3D);
                    break;
                case PrizeBase.PrefabType.Costume:
                    // Due to Renderer.OnWillRenderObject, new Camera in ScreenShop will cause issue! 
                    // Also duplicated costume color component will cause issue!
                    // Thus we need to detach it.
                    GameObject instantiatedObject = Instantiate(prefab, Parent3D);
                    CostumeColor colorScript = instantiatedObject.GetComponent<CostumeColor>();
                    if (colorScript != null)
                    {
                        Destroy(colorScript);
                    }
                    Animator animator = instantiatedObject.GetComponent<Animator>();
                    // The Animator is used without a check, so costume prefabs are expected to
                    // carry one on their root object.
                    animator.SetBool("idle", true);
                    // Overrides the prefab's own transform with a fixed placement under Parent3D:
                    // 2 units down, no rotation, scale 20.
                    instantiatedObject.transform.localPosition = new Vector3(0, -2, 0);
                    instantiatedObject.transform.localEulerAngles = new Vector3(0, 0, 0);
                    instantiatedObject.transform.localScale = new Vector3(20, 20, 20);
                    break;
            }
        }
    }

    public PrizeBase GetPrize()
    {
        return _prize;
    }

    public void SetColor(string hexColor)
    {
        Color tempColor;
        // Expects the hex without a leading #, for example FF8800 becomes #FF8800; the parse
        // result is not checked.
        ColorUtility.TryParseHtmlString("#" + hexColor, out tempColor);

        // Reading material gives this renderer its own material instance, so the color does not
        // change other slices sharing the asset.
        SliceRenderer.material.SetColor("_Color0", tempColor);
    }

    public void Popup()
    {
        _shownInstance = this;

        SliceAnimator.Popup();

        if (backgroundImage != null)
        {
            StartCoroutine(BackgroundFadeIn());
        }

        // Runs alongside the fly-in: after autoPickTime the slice is taken even if the player
        // never taps it.
        StartCoroutine(AutoPickProcess());
    }

    /// <summary>
    /// Unlike SetPrize, changes only the stored prize and the name text; prefabs already placed
    /// under the parents stay.
    /// </summary>
    public void UpdatePrize(PrizeBase prize)
    {
        _prize = prize;

        UpdateDisplayName();
    }

    private void UpdateDisplayName()
    {
        PrizeText.text = _prize.GetDisplayName();
    }

    private IEnumerator BackgroundFadeIn()
    {
        backgroundImage.gameObject.SetActive(true);

        float timer = 0;

        Color color = backgroundImage.color;
        color.a = 0;

        float fadeInTime = 1f;
        // Alpha climbs from 0 at 0.5 per second, reaching the 0.5 dim level after one second; at
        // 0.4 s it is about 0.2.
        float speed = 0.5f / fadeInTime;

        while (timer < fadeInTime)
        {
            timer += Time.deltaTime;
            color.a += Time.deltaTime * speed;

            // The last frame sets alpha to exactly 0.5, so a long final frame cannot overshoot.
            if (timer >= fadeInTime)
            {
                color.a = 0.5f;
                backgroundImage.color = color;
                yield break;
            }

            backgroundImage.color = color;

            yield return null;
        }
    }

    private IEnumerator BackgroundFadeOut()
    {
        float timer = 0;

        Color color = backgroundImage.color;
        color.a = 0.5f;

        float fadeTime = 0.75f;
        // Starting from 0.5, alpha drops at 0.5 / 0.75, about 0.67 per second, so after 0.4 s it
        // is about 0.23.
        float speed = 0.5f / fadeTime;

        while (timer < fadeTime)
        {
            timer += Time.deltaTime;
            color.a -= Time.deltaTime * speed;

            if (timer >= fadeTime)
            {
                color.a = 0;
                backgroundImage.color = color;
                // Deactivated once fully transparent; BackgroundFadeIn reactivates it on the next
                // Popup.
                backgroundImage.gameObject.SetActive(false);
                yield break;
            }

            backgroundImage.color = color;

            yield return null;
        }
    }

    private IEnumerator AutoPickProcess()
    {
        yield return new WaitForSeconds(autoPickTime);

        // Disabled before publishing, so the slice cannot also be tapped while the take event is
        // handled.
        GetComponent<Collider>().enabled = false;
        Events.EventAggregator.Publish(new ScreenWheelOfFortune.EventTakeSlice()
        {
			// Not recommended!
            Slice = GetComponent<Slice>(),
        });
    }
}

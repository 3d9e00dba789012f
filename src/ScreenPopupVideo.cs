/*
 * Shows a video popup that starts playing once its player is prepared, and closes when playback
 * reaches its end or preparation is still unfinished after eight seconds. Appearing hooks the
 * player's events, resets the timer and the closed flag, then starts the waiting coroutine. Every
 * close goes through Pop, which records the video as shown and saves before popping.
 */
using System.Collections;
using GameGUI;
using UnityEngine;
using UnityEngine.Video;

public class ScreenPopupVideo : GUIScreenBase
{
    public VideoPlayer Video;
    /// <summary>
    /// Lets Pop act only once per appearance, even if the end event and the timeout both fire.
    /// </summary>
    private bool isPoped;
    private float time;
    public override void StartAppearAnimation(bool isModal)
    {
        Debug.Log("ScreenPopupVideo . StartAppearAnimation");
        base.StartAppearAnimation(isModal);
        Video.loopPointReached += EndReached;
        Video.errorReceived += OnError;
        time = 0;
        isPoped = false;
        Video.Prepare();
        StartCoroutine(ProcessVideoPlaying());
    }

    private void CreateRenderTexture()
    {
    }

    IEnumerator ProcessVideoPlaying()
    {
        yield return new WaitUntil(()=>Video.isPrepared);
        Debug.Log("start play video");
        Video.Play();
    }

    void Update()
    {
        time += Time.deltaTime;
        // Example: if the player is still unprepared when the accumulated time first reaches 8.0
        // seconds, Pop runs.
        if (time >= 8f && !Video.isPrepared)
        {
            Pop();
        }
    }

    private void EndReached(VideoPlayer vp)
    {
        Pop();
    }

    void OnError(VideoPlayer source, string message)
    {
      Debug.LogErrorFormat("VidePLayer got error: {0}", message);
    }
    
    private void Pop()
    {
        if (isPoped)
        {
            return;
        }

        UserStatsManager.GetUserStats().Data.IsZendelorVideoShown = true;
        UserStatsManager.SaveUserStats();
        
        isPoped = true;
        SimpleGui.PopScreen();
    }

    [ContextMenu("DbgVideoPlay")]
    private void DbgVideoPlay()
    {
        Video.Play();
    }
    
    [ContextMenu("DbgStartAppearAnimation")]
    private void DbgStartAppearAnimation()
    {
        Video.loopPointReached += EndReached;
        Video.errorReceived += OnError;
        time = 0;
        isPoped = false;
        Video.Prepare();
        StartCoroutine(ProcessVideoPlaying());
    }
}

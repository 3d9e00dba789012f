/*
 * Prompt screen that pushes the video popup above itself as it appears; either answer pops the top
 * screen, and yes also runs the chapter-select banner action.
 */
using GameGUI;
using UnityEngine;

public class ScreenAdv : GUIScreenBase
{
    public override void StartAppearAnimation(bool isModal)
    {
        base.StartAppearAnimation(isModal);
        SimpleGui.PushScreen("Screen.Popup.Video", true);
    }

    public void OnNoClick()
    {
        SimpleGui.PopScreen();
    }

    public void OnYesClick()
    {
        SimpleGui.PopScreen();
        ScreenChapterSelect.OnBannerClickStatic();
    }
}

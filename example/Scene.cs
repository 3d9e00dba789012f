/*
 * Builds scene 0's objects. A GUI root holds screens that stay switched off until SimpleGui pushes
 * them, and a developer HUD has one container per side with the FPS control on the left. A
 * developer menu holds a toggle whose state starts at that same side, and a dynamic links manager
 * sits at the root.
 */
using GameGUI;
using GameGUI.Dev;
using UnityEngine;
using UnityEngine.Video;

// Scene 0, as the engine would load it from the game's scene file.
public static class Scene
{
    public static void Build(float clipSeconds = 3)
    {
        var gui = new GameObject("GUI").AddComponent<SimpleGui>().transform;
        var chapterSelect = Screen<ScreenChapterSelect>("Screen.ChapterSelect", gui);
        chapterSelect.Banner = Make("Banner", chapterSelect.transform, false);
        Screen<ScreenAdv>("Screen.Adv", gui);
        var popup = Screen<ScreenPopupVideo>("Screen.Popup.Video", gui);
        popup.Video = popup.gameObject.AddComponent<VideoPlayer>();
        // A clip of 0 seconds makes the stub's Prepare report an error instead of preparing.
        popup.Video.ClipSeconds = clipSeconds;
        Screen<ScreenZendelorReward>("Screen.ZendelorReward", gui);
        Screen<GUIScreenBase>("Screen.Log", gui);

        var hud = new GameObject("DevHUD").AddComponent<ScreenDevHUD>();
        // Left to Bottom fill slots 1 to 4, and slot 0 (Unspecified) stays null.
        for (var side = ScreenDevHUD.Side.Left; side <= ScreenDevHUD.Side.Bottom; side++)
            hud.Sides[(int)side] = Make(side.ToString(), hud.transform).transform;
        Make("FPS", hud.Sides[(int)ScreenDevHUD.Side.Left]);

        // The menu screen sits under an active holder that is still a descendant of GUI, so
        // PushScreen can find it.
        var devMenu = Screen<ScreenDevMenu>("Screen.DevMenu", Make("DevMenu", gui).transform);
        devMenu.DevHUD = hud;
        var toggle = Make("Toggle.FPS", devMenu.transform).AddComponent<ToggleMulti>();
        toggle.ToggleEvent = "FPS";
        toggle.State = (int)ScreenDevHUD.Side.Left;

        new GameObject("DynamicLinksManager").AddComponent<DynamicLinksManager>();
    }

    static GameObject Make(string name, Transform parent, bool active = true)
    {
        var gameObject = new GameObject(name);
        gameObject.transform.SetParent(parent);
        gameObject.SetActive(active);
        return gameObject;
    }

    /// <summary>
    /// Every screen is built inactive, and PushScreen finds it by name among GUI's descendants,
    /// inactive ones included.
    /// </summary>
    static T Screen<T>(string name, Transform parent) where T : Component => Make(name, parent, false).AddComponent<T>();
}

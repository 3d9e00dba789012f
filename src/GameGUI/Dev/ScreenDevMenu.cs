/*
 * Developer menu screen that pauses game time while it is shown and lets toggles move dev HUD
 * controls between sides. Appearing pushes a zero time scale and keeps the returned level.
 * Disappearing destroys unparented cached controls, then pops that level. Toggle changes find a
 * control in the cache or the HUD, detach it, and add it to the side that the state picks.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace GameGUI.Dev
{
  public class ScreenDevMenu : GUIScreenBase, ToggleMulti.IListener
  {
    public ScreenDevHUD DevHUD;
    public Text DevButtonText;

    /// <summary>
    /// Level returned by Push(0) on appear, passed back to Pop on disappear.
    /// </summary>
    int _pauseLevel = 0;

    Dictionary<string, Transform> _cachedControls = new Dictionary<string, Transform>(8);

    string _devMenuHeaderFormatString = "{0} memory(s/v):{1}\n{2}\n{3}";


    public void HandleHUDLoad()
    {
      Debug.Log("HandleHUDLoad");
    }

    public void HandleHUDSave()
    {
      Debug.Log("HandleHUDSave");
    }

    public void HandleHUDReset()
    {
      Debug.Log("HandleHUDReset");
    }

    public void HandleDisableDevMenu()
    {
      Debug.Log("HandleDisableDevMenu");
      _simpleGui.PopScreen();
      transform.parent.gameObject.SetActive(false);
    }

    public void HandleShowVersionHistory()
    {
      Debug.Log("HandleShowVersionHistory");
    }

    public void HandleShowLog()
    {
      _simpleGui.PushScreen("Screen.Log", true);
    }

    public override void StartAppearAnimation(bool isModal)
    {
      _pauseLevel = Alg.Singleton<GameProcessor>.Instance.TimeScaleManager.Push(0);
      base.StartAppearAnimation(isModal);
    }

    public override void StartDisappearAnimation()
    {
      // destroy cached controls that are not attached anywhere:
      foreach (var kvp in _cachedControls)
      {
        // Only cached controls that still have no parent are destroyed; those attached somewhere
        // are kept.
        if (kvp.Value.parent == null)
        {
          Destroy(kvp.Value.gameObject);
        }
      }
      _cachedControls.Clear();
      if (!Alg.Singleton<GameProcessor>.Instance.TimeScaleManager.IsEmpty())
      {
        Alg.Singleton<GameProcessor>.Instance.TimeScaleManager.Pop(_pauseLevel);
      }
      else
      {
        // With an empty time scale stack there is nothing to pop, so time is restored directly.
        Time.timeScale = 1;
      }
      base.StartDisappearAnimation();
    }

    void RefreshInfo()
    {
    }

    public void RestartLevel()
    {
      Debug.Log("restarting level");
      _simpleGui.PopScreen();
      // Loads the scene at build index 0.
      SceneManager.LoadScene(0);
    }

    public void OnCloseButton()
    {
      _simpleGui.PopScreen();
    }

    public void OnChangeState(string toggleEvent, int state)
    {
      var control_id = toggleEvent;
      Transform control = null;
      if (!_cachedControls.TryGetValue(control_id, out control))
      {
        control = DevHUD.FindControl(control_id, ScreenDevHUD.Side.Unspecified);
        if (control != null)
          _cachedControls[control_id] = control;
      }

      if (control != null)
        control.SetParent(null);

      if (control == null)
      {
        // No control was found, so the one AddControl creates is cached under the toggle event
        // name.
        _cachedControls[control_id] = DevHUD.AddControl(control_id, IntToSide(state));
      }
      else
      {
        DevHUD.AddControl(control, IntToSide(state));
      }
    }

    ScreenDevHUD.Side IntToSide(int val)
    {
      // For example, state 2 gives Right, and 0 or any value outside 1 to 4 gives Unspecified.
      if (val == 1)
        return ScreenDevHUD.Side.Left;
      else if (val == 2)
        return ScreenDevHUD.Side.Right;
      else if (val == 3)
        return ScreenDevHUD.Side.Top;
      else if (val == 4)
        return ScreenDevHUD.Side.Bottom;

      return ScreenDevHUD.Side.Unspecified;
    }
  }
}

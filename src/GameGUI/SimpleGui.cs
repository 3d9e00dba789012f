using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace GameGUI
{
  public class SimpleGui : MonoBehaviour
  {
    readonly List<GUIScreenBase> _screens = new List<GUIScreenBase>();

    void Start()
    {
      PushScreen("Screen.ChapterSelect", false);
    }

    public void PushScreen(string name, bool isModal)
    {
      var screen = GetComponentsInChildren<GUIScreenBase>(true).First(s => s.name == name);
      screen._simpleGui = this;
      // On the stack before it appears, so that a screen it pushes while appearing goes above it.
      _screens.Add(screen);
      screen.StartAppearAnimation(isModal);
    }

    public void PopScreen()
    {
      var screen = PeekScreen();
      _screens.RemoveAt(_screens.Count - 1);
      screen.StartDisappearAnimation();
    }

    public GUIScreenBase PeekScreen()
    {
      return _screens.LastOrDefault();
    }
  }
}

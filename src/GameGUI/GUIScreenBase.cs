/*
 * Base screen that SimpleGui shows and hides by switching its object on and off; isModal is not
 * used here.
 */
using UnityEngine;

namespace GameGUI
{
  public class GUIScreenBase : MonoBehaviour
  {
    protected internal SimpleGui _simpleGui;

    public SimpleGui SimpleGui => _simpleGui;

    public virtual void StartAppearAnimation(bool isModal)
    {
      gameObject.SetActive(true);
    }

    public virtual void StartDisappearAnimation()
    {
      gameObject.SetActive(false);
    }
  }
}

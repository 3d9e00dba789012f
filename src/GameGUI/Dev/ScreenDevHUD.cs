/*
 * Keeps HUD controls in one container per screen side and finds or moves them by name.
 */
using System.Linq;
using UnityEngine;

namespace GameGUI.Dev
{
  public class ScreenDevHUD : MonoBehaviour
  {
    public enum Side { Unspecified, Left, Right, Top, Bottom }

    // The side containers, indexed by Side; Unspecified has none.
    public Transform[] Sides = new Transform[5];

    public Transform FindControl(string id, Side side)
    {
      // Unspecified searches every container in index order, while a named side searches only its
      // own; empty slots are skipped.
      return Sides.Where((container, i) => container != null && (side == Side.Unspecified || i == (int)side))
        .Select(container => container.Find(id)).FirstOrDefault(control => control != null);
    }

    public Transform AddControl(string id, Side side)
    {
      return AddControl(new GameObject(id).transform, side);
    }

    public Transform AddControl(Transform control, Side side)
    {
      // Slot 0 is never filled by the scene, so Unspecified leaves the control with no parent.
      control.SetParent(Sides[(int)side]);
      return control;
    }
  }
}

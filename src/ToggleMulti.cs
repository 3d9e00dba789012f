/*
 * Each tap steps State through 0 to StatesCount - 1, wrapping from 4 to 0 with five states, and
 * reports it to the nearest IListener on this object or a parent.
 */
using UnityEngine;

public class ToggleMulti : MonoBehaviour
{
    public interface IListener
    {
        void OnChangeState(string toggleEvent, int state);
    }

    public string ToggleEvent;
    public int StatesCount = 5;
    public int State;

    public void OnTap()
    {
        State = (State + 1) % StatesCount;
        GetComponentInParent<IListener>().OnChangeState(ToggleEvent, State);
    }
}

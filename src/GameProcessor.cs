/*
 * Each instance carries its own stack of time scales.
 */
using UnityEngine;

public class GameProcessor : MonoBehaviour
{
    public readonly TimeScaleManager TimeScaleManager = new TimeScaleManager();
}

using System.Collections.Generic;
using UnityEngine;

public class TimeScaleManager
{
    private readonly List<float> _scales = new List<float>();

    public int Push(float scale)
    {
        _scales.Add(scale);
        Time.timeScale = scale;
        return _scales.Count - 1;
    }

    // Removes the level and any above it, and puts back the scale under it.
    public void Pop(int level)
    {
        while (_scales.Count > level)
        {
            _scales.RemoveAt(_scales.Count - 1);
        }
        Time.timeScale = IsEmpty() ? 1 : _scales[_scales.Count - 1];
    }

    public bool IsEmpty()
    {
        return _scales.Count == 0;
    }
}

/*
 * Holds one category's per-item completion flags and how many are true.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class PaintedList
{
    public int completeLevels;
    public List<bool> levels = new List<bool>();
}

/*
 * Garage setting with a fixed list of values, where each stored true value has a display string at
 * the same index. FindIdxFromTrueValue maps any float to the index of the closest stored value.
 */
using System.Collections.Generic;
using UnityEngine;

public class ListGarageItemsCSVImportData
{
    public float    trueVals;
    public string   displayVals;
};

[System.Serializable]
public class ListGarageItems : ScriptableObject, IGarageItem, ICSVImporter<ListGarageItemsCSVImportData>
{
    [SerializeField]
    private List<float>     _trueVals = new List<float>();
    [SerializeField]
    private List<string>    _displayVals = new List<string>();

    // ICSVImporter
    public bool ImportFromCSVData(ListGarageItemsCSVImportData csv)
    {
        return true;
    }
    //~

    private int get_nearest(float value)
    {
        float best = 0.0f;
        int bestIdx = -1;
        for (int i = 0; i < _trueVals.Count; ++i)
        {
            float v = Mathf.Abs(value - _trueVals[i]);
            if (bestIdx < 0 || v < best)
            {
                best = v;
                bestIdx = i;
            }
        }

        return bestIdx;
    }

    private void OnEnable()
    {
    }

    // IGarageItem
    public int Count()
    {
        return _trueVals.Count;
    }

    public string GetDisplayValue(int idx)
    {
        // Indexes _displayVals with the same idx as _trueVals, so both lists must be the same
        // length for every index below Count.
        return _displayVals[idx];
    }

    public float GetTrueValue(int idx)
    {
        return _trueVals[idx];
    }

    public int FindIdxFromTrueValue(float v)
    {
        return get_nearest(v);
    }
    //~
}

// Stand-in for the Time of Day package's TOD_Sky and TOD_CycleParameters (the package is absent).
using System;
using UnityEngine;

[Serializable]
public class TOD_CycleParameters
{
    public float Hour = 12f;
    public int Day = 1;
    public int Month = 1;
    public int Year = 2000;
}

public class TOD_Sky : MonoBehaviour
{
    public TOD_CycleParameters Cycle = new TOD_CycleParameters();
}

// Stand-in for Wwise's AkEvent component and its enums: an event posted on a trigger, kept as data.
using System.Collections.Generic;
using UnityEngine;

public class AkEvent : Component
{
    public List<int> triggerList = new List<int>();

    public AkActionOnEventType actionOnEventType;

    public AkCurveInterpolation curveInterpolation;

    public AK.Wwise.Event data = new AK.Wwise.Event();
}

public enum AkActionOnEventType
{
    AkActionOnEventType_Stop
}

public enum AkCurveInterpolation
{
    AkCurveInterpolation_Linear
}

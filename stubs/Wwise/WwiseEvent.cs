// Stand-in for Wwise's event reference types, AK.Wwise.Event and WwiseEventReference.
using System;
using UnityEngine;

namespace AK.Wwise
{
    // Serializable so that each instance of a prefab gets its own copy.
    [Serializable]
    public class Event
    {
        public WwiseEventReference WwiseObjectReference;
    }
}

public class WwiseEventReference : ScriptableObject
{
    public string objectName;

    public uint id;
}

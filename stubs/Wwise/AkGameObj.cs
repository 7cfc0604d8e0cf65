// Stand-in for Wwise's AkGameObj, the component that makes an object a sound emitter.
using System;
using UnityEngine;

public class AkGameObj : Component
{
    public AkGameObjListenerList m_listeners = new AkGameObjListenerList();

    public bool isEnvironmentAware;
}

// Serializable so that each instance of a prefab gets its own list.
[Serializable]
public class AkGameObjListenerList
{
    public bool useDefaultListeners;
}

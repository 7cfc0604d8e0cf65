// Stand-in for BepInEx's BaseUnityPlugin, the base class of every plug-in.
using UnityEngine;

namespace BepInEx
{
    // The loader adds the plug-in to its manager object with AddComponent, so Unity's lifecycle
    // (Awake first) is what starts it.
    public class BaseUnityPlugin : MonoBehaviour
    {
    }
}

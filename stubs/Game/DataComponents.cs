// Stand-in for the game's data-only components and definitions (RoR2): they hold what the plug-in writes.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Rendering;

namespace RoR2
{
    public enum HullClassification
    {
        Human
    }

    public class CameraTargetParams : MonoBehaviour
    {
        public CharacterCameraParams cameraParams;
        public Transform cameraPivotTransform;
        public Vector2 recoil;
        public bool dontRaycastToPivot;
    }

    public class CharacterCameraParams : ScriptableObject
    {
    }

    /// <summary>
    /// Only holds data here; the game's CharacterModel also updates its renderers, materials,
    /// overlays and visibility from these fields.
    /// </summary>
    public class CharacterModel : MonoBehaviour
    {
        public CharacterBody body;
        public RendererInfo[] baseRendererInfos = Array.Empty<RendererInfo>();
        public bool autoPopulateLightInfos;
        public int invisibilityCount;
        public List<TemporaryOverlay> temporaryOverlays = new List<TemporaryOverlay>();

        // Set only by reflection (R2API's SetFieldValue); serialized so that it survives Instantiate.
        [SerializeField]
        private SkinnedMeshRenderer mainSkinnedMeshRenderer;

        [Serializable]
        public struct RendererInfo
        {
            public Renderer renderer;
            public Material defaultMaterial;
            public ShadowCastingMode defaultShadowCastingMode;
            public bool ignoreOverlays;
        }
    }

    public class TemporaryOverlay : MonoBehaviour
    {
    }

    public class CharacterMaster : MonoBehaviour
    {
        public GameObject bodyPrefab;
    }

    public class UnlockableDef : ScriptableObject
    {
    }

    public class SurvivorDef : ScriptableObject
    {
        public string cachedName;
        public UnlockableDef unlockableDef;
        public string descriptionToken;
        public Color primaryColor;
        public GameObject bodyPrefab;
        public GameObject displayPrefab;
        public string outroFlavorToken;
        public float desiredSortPosition;
        public string mainEndingEscapeFailureFlavorToken;
    }

    public static class ViewablesCatalog
    {
        public class Node
        {
            /// <summary>
            /// The arguments are ignored here; the game's node keeps its name, folder flag and
            /// parent.
            /// </summary>
            public Node(string name, bool isFolder, Node parent)
            {
            }
        }
    }

    public class AimAnimator : MonoBehaviour
    {
        public InputBankTest inputBank;
        public CharacterDirection directionComponent;
        public float pitchRangeMax;
        public float pitchRangeMin;
        public float yawRangeMin;
        public float yawRangeMax;
        public float pitchGiveupRange;
        public float yawGiveupRange;
        public float giveupDuration;
    }

    public class FootstepHandler : MonoBehaviour
    {
        public string baseFootstepString;
        public string sprintFootstepOverrideString;
        public bool enableFootstepDust;
        public GameObject footstepDustPrefab;
    }

    public class SfxLocator : MonoBehaviour
    {
        public string deathSound;
        public string barkSound;
        public string openSound;
        public string landingSound;
        public string fallDamageSound;
        public string aliveLoopStart;
        public string aliveLoopStop;
    }

    public class Interactor : MonoBehaviour
    {
        public float maxInteractionDistance;
    }

    public class InteractionDriver : MonoBehaviour
    {
        public bool highlightInteractor;
    }

    public class HitBox : MonoBehaviour
    {
    }

    public class HitBoxGroup : MonoBehaviour
    {
        public HitBox[] hitBoxes;
        public string groupName;
    }

    public class ObjectScaleCurve : MonoBehaviour
    {
        public bool useOverallCurveOnly;
        public AnimationCurve overallCurve;
        public float timeMax;
    }

    public class VFXAttributes : MonoBehaviour
    {
        public VFXPriority vfxPriority;

        public enum VFXPriority
        {
            Always
        }
    }
}

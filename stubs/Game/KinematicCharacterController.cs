// Stand-in for the KinematicCharacterController library: the motor's settings as data.
using UnityEngine;

namespace KinematicCharacterController
{
    public enum RigidbodyInteractionType
    {
        None
    }

    public enum StepHandlingMethod
    {
        None
    }

    /// <summary>
    /// Only holds settings and moves nothing, unlike the library's motor, which moves and collides
    /// the character each physics step.
    /// </summary>
    public class KinematicCharacterMotor : MonoBehaviour
    {
        // Typed MonoBehaviour so that a RoR2.CharacterMotor fits.
        public MonoBehaviour CharacterController;
        public CapsuleCollider Capsule;
        public Rigidbody Rigidbody;
        public bool DetectDiscreteCollisions;
        public float GroundDetectionExtraDistance;
        public float MaxStepHeight;
        public float MinRequiredStepDepth;
        public float MaxStableSlopeAngle;
        public float MaxStableDistanceFromLedge;
        public bool PreventSnappingOnLedges;
        public float MaxStableDenivelationAngle;
        public RigidbodyInteractionType RigidbodyInteractionType;
        public bool PreserveAttachedRigidbodyMomentum;
        public bool HasPlanarConstraint;
        public Vector3 PlanarConstraintAxis;
        public StepHandlingMethod StepHandling;
        public bool LedgeHandling;
        public bool InteractiveRigidbodyHandling;
        public bool SafeMovement;
    }
}

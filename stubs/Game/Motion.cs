// Stand-in for the game's motion: CharacterMotor, CharacterDirection, TeleportHelper and ModelLocator.
using UnityEngine;

namespace RoR2
{
    public class CharacterMotor : MonoBehaviour
    {
        // How far above the foot the ground is looked for, so a body stands on what it walks into.
        private const float stepHeight = 0.5f;
        private const float groundSkin = 0.05f;

        public Vector3 velocity;
        public Vector3 rootMotion;
        public Vector3 moveDirection;
        public bool isGrounded;
        public float walkSpeedPenaltyCoefficient = 1f;
        public CharacterDirection characterDirection;
        public bool muteWalkMotion;
        public float mass = 100f;
        public float airControl = 0.25f;
        public bool disableAirControlUntilCollision;
        public bool generateParametersOnAwake = true;

        // Root motion added by the states during a step moves the body at the next step.
        private void FixedUpdate()
        {
            CharacterBody body = GetComponent<CharacterBody>();
            float deltaTime = Time.fixedDeltaTime;
            if (!muteWalkMotion && body)
            {
                // Horizontal velocity jumps straight to the walk velocity, in the air too,
                // ignoring acceleration, airControl and walkSpeedPenaltyCoefficient, unlike the
                // game's CharacterMotor.
                Vector3 walk = moveDirection.sqrMagnitude > 1f ? moveDirection.normalized : moveDirection;
                velocity.x = walk.x * body.moveSpeed;
                velocity.z = walk.z * body.moveSpeed;
            }
            if (!isGrounded)
            {
                velocity += Physics.gravity * deltaTime;
            }
            Vector3 delta = rootMotion + velocity * deltaTime;
            rootMotion = Vector3.zero;
            Vector3 oldPosition = transform.position;
            // The transform moves directly and only one downward ray checks for ground, so walls
            // are passed through, unlike the game's motor, which collides through
            // KinematicCharacterMotor.
            Vector3 position = oldPosition + delta;
            float footOffset = body ? body.footPosition.y - oldPosition.y : -1f;
            isGrounded = false;
            if (delta.y <= 0f)
            {
                // The foot stops on world geometry it reached or passed this step.
                float footY = position.y + footOffset;
                float top = Mathf.Max(oldPosition.y, position.y) + footOffset + stepHeight;
                RaycastHit hit;
                if (Physics.Raycast(new Vector3(position.x, top, position.z), Vector3.down, out hit, top - footY + groundSkin, LayerIndex.world.mask))
                {
                    position.y = hit.point.y - footOffset;
                    velocity.y = 0f;
                    isGrounded = true;
                }
            }
            transform.position = position;
        }
    }

    public class CharacterDirection : MonoBehaviour
    {
        public Vector3 moveVector;
        public Transform targetTransform;
        public Transform overrideAnimatorForwardTransform;
        public MonoBehaviour rootMotionAccumulator;
        public Animator modelAnimator;
        public bool driveFromRootRotation;
        public float turnSpeed = 360f;

        private Vector3 facing;

        // The yaw of the last horizontal move, else the body's own forward.
        public Vector3 forward => facing != Vector3.zero ? facing : transform.forward;

        private void FixedUpdate()
        {
            Vector3 flat = new Vector3(moveVector.x, 0f, moveVector.z);
            if (flat.sqrMagnitude > 1e-6f)
            {
                // The facing snaps at once, ignoring turnSpeed, whereas the game's
                // CharacterDirection turns toward the move at that rate.
                facing = flat.normalized;
                if (targetTransform)
                {
                    targetTransform.rotation = Quaternion.LookRotation(facing);
                }
            }
        }
    }

    public static class TeleportHelper
    {
        // Puts the body's foot at the position, at rest.
        public static void TeleportBody(CharacterBody body, Vector3 targetFootPosition)
        {
            body.transform.position = targetFootPosition + (body.transform.position - body.footPosition);
            CharacterMotor motor = body.characterMotor;
            if (motor)
            {
                motor.velocity = Vector3.zero;
                motor.rootMotion = Vector3.zero;
            }
        }
    }

    public class ModelLocator : MonoBehaviour
    {
        [SerializeField]
        private Transform _modelTransform;

        public Transform modelBaseTransform;
        public bool dontReleaseModelOnDeath;
        public bool autoUpdateModelTransform = true;
        public bool dontDetatchFromParent;
        public bool noCorpse;
        public bool normalizeToFloor;
        public bool preserveModel;

        public Transform modelTransform
        {
            get { return _modelTransform; }
            set { _modelTransform = value; }
        }
    }
}

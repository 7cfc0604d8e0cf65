// Stand-in for the game's entity states (EntityStates) and the EntityStateMachine that runs them.
using System;
using RoR2;
using UnityEngine;

namespace EntityStates
{
    /// <summary>
    /// The game's InterruptPriority also has Pain, Stun, Frozen and Vehicle, ranked between
    /// PrioritySkill and Death.
    /// </summary>
    public enum InterruptPriority
    {
        Any,
        Skill,
        PrioritySkill,
        Death
    }

    public struct SerializableEntityStateType
    {
        /// <summary>
        /// Holds a Type here; the game's struct keeps the state type as a serialized name string.
        /// </summary>
        [SerializeField]
        private Type _stateType;

        public SerializableEntityStateType(Type stateType)
        {
            _stateType = stateType;
        }

        public Type stateType => _stateType;

        internal EntityState Instantiate()
        {
            return _stateType == null ? null : (EntityState)Activator.CreateInstance(_stateType);
        }
    }

    public class EntityState
    {
        public EntityStateMachine outer;
        public float fixedAge;

        protected GameObject gameObject => outer ? outer.gameObject : null;
        protected Transform transform => outer ? outer.transform : null;
        protected bool isAuthority => characterBody ? characterBody.hasEffectiveAuthority : UnityEngine.Networking.NetworkServer.active;
        protected CharacterBody characterBody => GetComponent<CharacterBody>();
        protected CharacterMotor characterMotor => GetComponent<CharacterMotor>();
        protected CharacterDirection characterDirection => GetComponent<CharacterDirection>();
        protected InputBankTest inputBank => GetComponent<InputBankTest>();
        protected SkillLocator skillLocator => GetComponent<SkillLocator>();
        protected HealthComponent healthComponent => GetComponent<HealthComponent>();
        protected TeamComponent teamComponent => GetComponent<TeamComponent>();
        protected ModelLocator modelLocator => GetComponent<ModelLocator>();

        public virtual void OnEnter()
        {
        }

        public virtual void OnExit()
        {
        }

        public virtual void FixedUpdate()
        {
            fixedAge += Time.fixedDeltaTime;
        }

        public virtual InterruptPriority GetMinimumInterruptPriority()
        {
            return InterruptPriority.Any;
        }

        protected T GetComponent<T>() where T : Component
        {
            return outer ? outer.GetComponent<T>() : null;
        }

        protected Transform FindModelChild(string childName)
        {
            ModelLocator locator = modelLocator;
            ChildLocator childLocator = locator && locator.modelTransform ? locator.modelTransform.GetComponent<ChildLocator>() : null;
            return childLocator ? childLocator.FindChild(childName) : null;
        }

        // Animation is not simulated.
        protected void PlayAnimation(string layerName, string animationStateName, string playbackRateParam, float duration)
        {
        }

        protected void PlayAnimation(string layerName, string animationStateName)
        {
        }

        protected static void Destroy(UnityEngine.Object obj)
        {
            UnityEngine.Object.Destroy(obj);
        }
    }

    public class BaseState : EntityState
    {
        protected float attackSpeedStat = 1f;
        protected float damageStat;
        protected float critStat;
        protected float moveSpeedStat;

        public override void OnEnter()
        {
            base.OnEnter();
            CharacterBody body = characterBody;
            if (body)
            {
                attackSpeedStat = body.attackSpeed;
                damageStat = body.damage;
                critStat = body.crit;
                moveSpeedStat = body.moveSpeed;
            }
        }

        protected Ray GetAimRay()
        {
            InputBankTest bank = inputBank;
            return bank ? bank.GetAimRay() : new Ray(transform.position, transform.forward);
        }

        // Aiming poses are not simulated.
        protected void StartAimMode(float duration = 2f, bool snap = false)
        {
        }

        protected void SmallHop(CharacterMotor characterMotor, float verticalVelocity)
        {
            if (characterMotor)
            {
                characterMotor.velocity.y = Mathf.Max(characterMotor.velocity.y, verticalVelocity);
            }
        }

        protected bool RollCrit()
        {
            return Util.CheckRoll(critStat);
        }
    }

    public class BaseSkillState : BaseState
    {
    }

    public class Idle : EntityState
    {
    }

    // On authority, turns the held skill keys into skill uses and the move input into walking.
    public class GenericCharacterMain : BaseState
    {
        /// <summary>
        /// Only skills and walking are handled here; the game's GenericCharacterMain also processes
        /// jump and sprint input.
        /// </summary>
        public override void FixedUpdate()
        {
            base.FixedUpdate();
            InputBankTest bank = inputBank;
            if (!isAuthority || !bank)
            {
                return;
            }
            SkillLocator skills = skillLocator;
            if (skills)
            {
                HandleSkill(skills.primary, bank.skill1);
                HandleSkill(skills.secondary, bank.skill2);
                HandleSkill(skills.utility, bank.skill3);
                HandleSkill(skills.special, bank.skill4);
            }
            if (characterMotor)
            {
                characterMotor.moveDirection = bank.moveVector;
            }
            if (characterDirection)
            {
                characterDirection.moveVector = bank.moveVector;
            }
        }

        private static void HandleSkill(GenericSkill skill, InputBankTest.ButtonState button)
        {
            if (skill && skill.skillDef && button.down && (!skill.skillDef.mustKeyPress || button.justPressed))
            {
                skill.ExecuteIfReady();
            }
        }
    }
}

namespace EntityStates.Commando
{
    // The body stops walking and nothing but another death interrupts it.
    public class DeathState : BaseState
    {
        public override void OnEnter()
        {
            base.OnEnter();
            if (characterMotor)
            {
                characterMotor.moveDirection = Vector3.zero;
            }
        }

        public override InterruptPriority GetMinimumInterruptPriority()
        {
            return InterruptPriority.Death;
        }
    }
}

namespace RoR2
{
    public class EntityStateMachine : MonoBehaviour
    {
        public string customName;
        public EntityStates.SerializableEntityStateType initialStateType;
        public EntityStates.SerializableEntityStateType mainStateType;

        private EntityStates.EntityState nextState;

        public EntityStates.EntityState state { get; private set; }
        internal bool hasPendingState => nextState != null;

        public static EntityStateMachine FindByCustomName(GameObject gameObject, string customName)
        {
            foreach (EntityStateMachine machine in gameObject.GetComponents<EntityStateMachine>())
            {
                if (machine.customName == customName)
                {
                    return machine;
                }
            }
            return null;
        }

        private void Start()
        {
            if (state == null)
            {
                SetState(initialStateType.Instantiate() ?? mainStateType.Instantiate() ?? new EntityStates.Idle());
            }
        }

        // A state set during a step is entered at this machine's next FixedUpdate.
        private void FixedUpdate()
        {
            if (nextState != null)
            {
                EntityStates.EntityState entering = nextState;
                nextState = null;
                SetState(entering);
            }
            if (state != null)
            {
                state.FixedUpdate();
            }
        }

        public void SetNextState(EntityStates.EntityState newNextState)
        {
            newNextState.outer = this;
            nextState = newNextState;
        }

        public void SetNextStateToMain()
        {
            SetNextState(mainStateType.Instantiate() ?? new EntityStates.Idle());
        }

        internal bool CanInterruptState(EntityStates.InterruptPriority priority)
        {
            return state == null || state.GetMinimumInterruptPriority() <= priority;
        }

        public bool SetInterruptState(EntityStates.EntityState newNextState, EntityStates.InterruptPriority priority)
        {
            if (!CanInterruptState(priority))
            {
                return false;
            }
            SetNextState(newNextState);
            return true;
        }

        private void SetState(EntityStates.EntityState newState)
        {
            if (state != null)
            {
                state.OnExit();
            }
            state = newState;
            newState.outer = this;
            newState.OnEnter();
        }
    }

    public class NetworkStateMachine : MonoBehaviour
    {
        /// <summary>
        /// Only holds the machines here; the game's NetworkStateMachine also sends their state
        /// changes over the network.
        /// </summary>
        public EntityStateMachine[] stateMachines;
    }
}

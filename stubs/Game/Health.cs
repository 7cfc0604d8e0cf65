// Stand-in for the game's HealthComponent, HurtBox, HurtBoxGroup and CharacterDeathBehavior.
using EntityStates;
using UnityEngine;

namespace RoR2
{
    public class HealthComponent : MonoBehaviour
    {
        public CharacterBody body;
        public float health;
        public float shield;
        public float barrier;
        public float magnetiCharge;
        public bool dontShowHealthbar;
        public float globalDeathEventChanceCoefficient = 1f;

        private static readonly On.RoR2.HealthComponent.orig_TakeDamage original = (self, damageInfo) => self.TakeDamageOriginal(damageInfo);

        public float fullHealth => body ? body.maxHealth : health;
        public bool alive => health > 0f;

        private void Awake()
        {
            body = GetComponent<CharacterBody>();
        }

        // The hooks subscribed to On.RoR2.HealthComponent.TakeDamage run first, the last one reaching the original.
        public void TakeDamage(DamageInfo damageInfo)
        {
            global::On.RoR2.HealthComponent.InvokeTakeDamage(this, damageInfo, original);
        }

        private void TakeDamageOriginal(DamageInfo damageInfo)
        {
            if (!alive)
            {
                return;
            }
            if (body && body.HasBuff(RoR2Content.Buffs.HiddenInvincibility))
            {
                Debug.Log(name + " is invincible to " + Util.NameOf(damageInfo.attacker));
                return;
            }
            // Damage comes straight off health here, with no armor, crit multiplier, shield or
            // barrier applied, unlike the game's HealthComponent, where shield and barrier absorb
            // damage before health.
            health = Mathf.Max(0f, health - damageInfo.damage);
            Debug.Log(Util.NameOf(damageInfo.attacker) + " hits " + name + " for " + Util.Number(damageInfo.damage)
                + (damageInfo.crit ? " (crit)" : "") + " (health " + Util.Number(health) + "/" + Util.Number(fullHealth) + ")");
            if (health <= 0f)
            {
                Die();
            }
        }

        public void Suicide(GameObject killerOverride = null, GameObject inflictorOverride = null, DamageType damageType = DamageType.Generic)
        {
            if (!alive)
            {
                return;
            }
            health = 0f;
            Debug.Log(Util.NameOf(killerOverride) + " kills " + name + " outright");
            Die();
        }

        private void Die()
        {
            Debug.Log(name + " dies");
            CharacterDeathBehavior death = GetComponent<CharacterDeathBehavior>();
            if (death)
            {
                death.OnDeath();
            }
        }
    }

    public class HurtBox : MonoBehaviour
    {
        public enum DamageModifier
        {
            Normal
        }

        public HealthComponent healthComponent;
        public bool isBullseye;
        public DamageModifier damageModifier;
        public HurtBoxGroup hurtBoxGroup;
        public short indexInGroup;

        // The team of the body this hurtbox belongs to.
        internal TeamIndex teamIndex
        {
            get
            {
                TeamComponent team = healthComponent && healthComponent.body ? healthComponent.body.teamComponent : null;
                return team ? team.teamIndex : TeamIndex.None;
            }
        }
    }

    public class HurtBoxGroup : MonoBehaviour
    {
        public HurtBox[] hurtBoxes;
        public HurtBox mainHurtBox;
        public int bullseyeCount;
    }

    public class CharacterDeathBehavior : MonoBehaviour
    {
        public EntityStateMachine deathStateMachine;
        public SerializableEntityStateType deathState;

        // The death state takes the death machine at once; the body's other machines go idle.
        internal void OnDeath()
        {
            // Every other state machine on the object goes idle here, while the game's
            // CharacterDeathBehavior idles only the machines listed in its idleStateMachine array.
            foreach (EntityStateMachine machine in gameObject.GetComponents<EntityStateMachine>())
            {
                if (machine != deathStateMachine)
                {
                    machine.SetNextState(new Idle());
                }
            }
            if (deathStateMachine && deathState.stateType != null)
            {
                deathStateMachine.SetNextState(deathState.Instantiate());
            }
        }
    }
}

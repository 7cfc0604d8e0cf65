// Stand-in for the game's CharacterBody: stats from base and level values, buffs, positions and authority.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

namespace RoR2
{
    public class CharacterBody : MonoBehaviour
    {
        [System.Flags]
        public enum BodyFlags
        {
            None = 0,
            ImmuneToExecutes = 1
        }

        public string baseNameToken;
        public string subtitleNameToken;
        public BodyFlags bodyFlags;
        public bool rootMotionInMainState;
        public float mainRootSpeed;
        public float baseMaxHealth;
        public float levelMaxHealth;
        public float baseRegen;
        public float levelRegen;
        public float baseMaxShield;
        public float levelMaxShield;
        public float baseMoveSpeed;
        public float levelMoveSpeed;
        public float baseAcceleration;
        public float baseJumpPower;
        public float levelJumpPower;
        public float baseDamage;
        public float levelDamage;
        public float baseAttackSpeed = 1f;
        public float levelAttackSpeed;
        public float baseCrit;
        public float levelCrit;
        public float baseArmor;
        public float levelArmor;
        public int baseJumpCount = 1;
        public float sprintingSpeedMultiplier = 1.45f;
        public bool wasLucky;
        public bool hideCrosshair;
        public Transform aimOriginTransform;
        public HullClassification hullClassification;
        public Texture portraitIcon;
        public bool isChampion;
        public Component currentVehicle;
        public Color bodyColor;
        public uint skinIndex;

        // The stacks of each buff the body holds; timed stacks keep their own timers.
        private readonly Dictionary<BuffDef, int> buffCounts = new Dictionary<BuffDef, int>();
        private readonly List<TimedBuff> timedBuffList = new List<TimedBuff>();
        private bool sprinting;

        private class TimedBuff
        {
            public BuffDef buffDef;
            public float timer;
        }

        /// <summary>
        /// Stays 1 in this stub, so every level term below adds nothing; in the game the level
        /// follows the team's experience.
        /// </summary>
        public float level { get; private set; } = 1f;
        public float maxHealth { get; private set; }
        public float moveSpeed { get; private set; }
        public float damage { get; private set; }
        public float attackSpeed { get; private set; }
        public float crit { get; private set; }
        public float armor { get; private set; }

        public TeamComponent teamComponent => GetComponent<TeamComponent>();
        public HealthComponent healthComponent => GetComponent<HealthComponent>();
        public ModelLocator modelLocator => GetComponent<ModelLocator>();
        public CharacterMotor characterMotor => GetComponent<CharacterMotor>();

        public Vector3 corePosition => transform.position;
        // The body is 2 units tall with its origin at its middle.
        public Vector3 footPosition => transform.position - new Vector3(0f, 1f, 0f);
        public float radius => 0.5f;

        public bool hasEffectiveAuthority
        {
            get
            {
                NetworkIdentity identity = GetComponent<NetworkIdentity>();
                if (!identity)
                {
                    return NetworkServer.active;
                }
                return identity.hasAuthority || (NetworkServer.active && !identity.localPlayerAuthority);
            }
        }

        public bool isSprinting
        {
            get { return sprinting; }
            set
            {
                if (sprinting != value)
                {
                    sprinting = value;
                    RecalculateStats();
                }
            }
        }

        private void Start()
        {
            RecalculateStats();
            HealthComponent health = healthComponent;
            if (health)
            {
                health.health = maxHealth;
            }
        }

        private void FixedUpdate()
        {
            for (int i = timedBuffList.Count - 1; i >= 0; i--)
            {
                TimedBuff timed = timedBuffList[i];
                timed.timer -= Time.fixedDeltaTime;
                if (timed.timer <= 0f)
                {
                    timedBuffList.RemoveAt(i);
                    RemoveBuff(timed.buffDef);
                }
            }
        }

        /// <summary>
        /// Uses only base and level values plus R2API's moveSpeedMultAdd and armorAdd; the game's
        /// version also folds in items, buffs and the many other R2API hook fields.
        /// </summary>
        public void RecalculateStats()
        {
            float levelsGained = level - 1f;
            R2API.RecalculateStatsAPI.StatHookEventArgs args = R2API.RecalculateStatsAPI.GetStatHookArgs(this);
            maxHealth = baseMaxHealth + levelMaxHealth * levelsGained;
            moveSpeed = (baseMoveSpeed + levelMoveSpeed * levelsGained) * (1f + args.moveSpeedMultAdd);
            if (sprinting)
            {
                moveSpeed *= sprintingSpeedMultiplier;
            }
            damage = baseDamage + levelDamage * levelsGained;
            attackSpeed = baseAttackSpeed + levelAttackSpeed * levelsGained;
            crit = baseCrit + levelCrit * levelsGained;
            armor = baseArmor + levelArmor * levelsGained + args.armorAdd;
        }

        public int GetBuffCount(BuffDef buffDef)
        {
            int count;
            return buffDef && buffCounts.TryGetValue(buffDef, out count) ? count : 0;
        }

        public bool HasBuff(BuffDef buffDef)
        {
            return GetBuffCount(buffDef) > 0;
        }

        public void AddBuff(BuffDef buffDef)
        {
            if (!buffDef)
            {
                return;
            }
            int count = GetBuffCount(buffDef);
            if (count > 0 && !buffDef.canStack)
            {
                return;
            }
            buffCounts[buffDef] = count + 1;
            RecalculateStats();
        }

        public void RemoveBuff(BuffDef buffDef)
        {
            int count = GetBuffCount(buffDef);
            if (count == 0)
            {
                return;
            }
            if (count == 1)
            {
                buffCounts.Remove(buffDef);
            }
            else
            {
                buffCounts[buffDef] = count - 1;
            }
            RecalculateStats();
        }

        // A stacking buff gains a stack with its own timer; any other buff holds one stack whose
        // timer is refreshed.
        public void AddTimedBuff(BuffDef buffDef, float duration)
        {
            if (!buffDef)
            {
                return;
            }
            if (!buffDef.canStack)
            {
                TimedBuff existing = timedBuffList.Find(timed => timed.buffDef == buffDef);
                if (existing != null)
                {
                    existing.timer = Mathf.Max(existing.timer, duration);
                    return;
                }
            }
            timedBuffList.Add(new TimedBuff { buffDef = buffDef, timer = duration });
            AddBuff(buffDef);
        }

        public void ClearTimedBuffs(BuffDef buffDef)
        {
            for (int i = timedBuffList.Count - 1; i >= 0; i--)
            {
                if (timedBuffList[i].buffDef == buffDef)
                {
                    timedBuffList.RemoveAt(i);
                    RemoveBuff(buffDef);
                }
            }
        }
    }
}

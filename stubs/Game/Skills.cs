// Stand-in for the game's skills: SkillDef, SkillFamily, GenericSkill and SkillLocator.
using System;
using System.Collections.Generic;
using EntityStates;
using RoR2.Skills;
using UnityEngine;

namespace RoR2.Skills
{
    public class SkillDef : ScriptableObject
    {
        public class BaseSkillInstanceData
        {
        }

        public Sprite icon;
        public string skillName;
        public string skillNameToken;
        public string skillDescriptionToken;
        public SerializableEntityStateType activationState;
        public string activationStateMachineName;
        public InterruptPriority interruptPriority = InterruptPriority.Any;
        public int baseMaxStock = 1;
        public float baseRechargeInterval = 1f;
        public int rechargeStock = 1;
        public int requiredStock = 1;
        public int stockToConsume = 1;
        public bool beginSkillCooldownOnSkillEnd;
        public bool canceledFromSprinting;
        public bool fullRestockOnAssign = true;
        public bool isCombatSkill = true;
        public bool mustKeyPress;
        public bool cancelSprintingOnActivation = true;

        public virtual BaseSkillInstanceData OnAssigned(GenericSkill skillSlot)
        {
            return null;
        }

        public virtual bool IsReady(GenericSkill skillSlot)
        {
            return skillSlot.stock >= requiredStock;
        }

        // Ready, and its machine exists, has no state waiting and lets its current state be interrupted.
        public virtual bool CanExecute(GenericSkill skillSlot)
        {
            EntityStateMachine machine = EntityStateMachine.FindByCustomName(skillSlot.gameObject, activationStateMachineName);
            return IsReady(skillSlot) && machine && !machine.hasPendingState && machine.CanInterruptState(interruptPriority);
        }
    }

    public class SkillFamily : ScriptableObject
    {
        public struct Variant
        {
            public SkillDef skillDef;
            public ViewablesCatalog.Node viewableNode;
        }

        public Variant[] variants = new Variant[0];
    }
}

namespace RoR2
{
    public class GenericSkill : MonoBehaviour
    {
        public enum SkillOverridePriority
        {
            Contextual
        }

        private class SkillOverride
        {
            public object source;
            public SkillDef skillDef;
            public SkillOverridePriority priority;
            public int stock;
        }

        [SerializeField]
        private SkillFamily _skillFamily;

        private readonly List<SkillOverride> overrides = new List<SkillOverride>();
        private int baseStock;
        private float rechargeStopwatch;

        public SkillFamily skillFamily => _skillFamily;
        public SkillDef baseSkill { get; private set; }
        // The highest-priority override if any (the latest among equals), else the family's first variant.
        public SkillDef skillDef { get; private set; }
        public SkillDef.BaseSkillInstanceData skillInstanceData { get; private set; }
        public Sprite icon => skillDef ? skillDef.icon : null;

        // The base skill's stock, or the override's own while one is current.
        public int stock
        {
            get
            {
                SkillOverride current = CurrentOverride();
                return current != null ? current.stock : baseStock;
            }
            private set
            {
                SkillOverride current = CurrentOverride();
                if (current != null)
                {
                    current.stock = value;
                }
                else
                {
                    baseStock = value;
                }
            }
        }

        private void Awake()
        {
            // Always the family's first variant, unlike the game's GenericSkill, which starts from
            // the family's defaultVariantIndex.
            baseSkill = _skillFamily && _skillFamily.variants.Length > 0 ? _skillFamily.variants[0].skillDef : null;
            baseStock = baseSkill ? baseSkill.baseMaxStock : 0;
            UpdateCurrentDef();
        }

        private void FixedUpdate()
        {
            // Only the base skill's stock recharges, over the plain baseRechargeInterval; cooldown
            // scaling and beginSkillCooldownOnSkillEnd are not applied, unlike the game's
            // GenericSkill.
            if (!baseSkill || baseStock >= baseSkill.baseMaxStock || baseSkill.rechargeStock <= 0)
            {
                rechargeStopwatch = 0f;
                return;
            }
            rechargeStopwatch += Time.fixedDeltaTime;
            if (rechargeStopwatch >= baseSkill.baseRechargeInterval)
            {
                rechargeStopwatch -= baseSkill.baseRechargeInterval;
                baseStock = Math.Min(baseSkill.baseMaxStock, baseStock + baseSkill.rechargeStock);
            }
        }

        public bool IsReady()
        {
            return skillDef && skillDef.IsReady(this);
        }

        public bool CanExecute()
        {
            return skillDef && skillDef.CanExecute(this);
        }

        public bool ExecuteIfReady()
        {
            if (!CanExecute())
            {
                return false;
            }
            EntityStateMachine machine = EntityStateMachine.FindByCustomName(gameObject, skillDef.activationStateMachineName);
            if (!machine.SetInterruptState(skillDef.activationState.Instantiate(), skillDef.interruptPriority))
            {
                return false;
            }
            // cancelSprintingOnActivation is ignored here, while the game's skill stops the body
            // sprinting on activation when it is set.
            stock -= skillDef.stockToConsume;
            Debug.Log(name + " uses " + skillDef.skillName);
            return true;
        }

        public void SetSkillOverride(object source, SkillDef skillDef, SkillOverridePriority priority)
        {
            if (FindOverride(source, skillDef, priority) < 0)
            {
                overrides.Add(new SkillOverride { source = source, skillDef = skillDef, priority = priority, stock = skillDef.baseMaxStock });
                UpdateCurrentDef();
            }
        }

        public void UnsetSkillOverride(object source, SkillDef skillDef, SkillOverridePriority priority)
        {
            int index = FindOverride(source, skillDef, priority);
            if (index >= 0)
            {
                overrides.RemoveAt(index);
                UpdateCurrentDef();
            }
        }

        public bool HasSkillOverrideOfPriority(SkillOverridePriority priority)
        {
            return overrides.Exists(skillOverride => skillOverride.priority == priority);
        }

        private int FindOverride(object source, SkillDef skillDef, SkillOverridePriority priority)
        {
            return overrides.FindIndex(o => Equals(o.source, source) && o.skillDef == skillDef && o.priority == priority);
        }

        private SkillOverride CurrentOverride()
        {
            SkillOverride current = null;
            foreach (SkillOverride skillOverride in overrides)
            {
                if (current == null || skillOverride.priority >= current.priority)
                {
                    current = skillOverride;
                }
            }
            return current;
        }

        // Every change of the current def assigns it anew and keeps its instance data.
        private void UpdateCurrentDef()
        {
            SkillOverride current = CurrentOverride();
            SkillDef def = current != null ? current.skillDef : baseSkill;
            if (def == skillDef)
            {
                return;
            }
            // The outgoing def is never told it was unassigned; the game's GenericSkill calls its
            // OnUnassigned before assigning the next one.
            skillDef = def;
            skillInstanceData = def ? def.OnAssigned(this) : null;
        }
    }

    public class SkillLocator : MonoBehaviour
    {
        [Serializable]
        public struct PassiveSkill
        {
            public bool enabled;
            public string skillNameToken;
            public string skillDescriptionToken;
            public Sprite icon;
        }

        public PassiveSkill passiveSkill;
        public GenericSkill primary;
        public GenericSkill secondary;
        public GenericSkill utility;
        public GenericSkill special;
    }
}

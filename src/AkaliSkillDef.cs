/*
 * Lets a skill run only while the AkaliTrackerBehaviour on the same object has a target and the
 * slot has no Contextual-priority override, such as the one Special sets for its second cast.
 * OnAssigned caches the tracker once per slot, and IsExecutable reads it back through the slot's
 * instance data. Both CanExecute and IsReady combine that check with the base rules.
 */
using JetBrains.Annotations;
using RoR2;
using RoR2.Skills;

namespace Akali
{
    class AkaliSkillDef : SkillDef
    {
        private class InstanceData : BaseSkillInstanceData
        {
            public AkaliTrackerBehaviour tracker;
        }

        public override BaseSkillInstanceData OnAssigned([NotNull] GenericSkill skillSlot)
        {
            return new InstanceData
            {
                tracker = skillSlot.GetComponent<AkaliTrackerBehaviour>(),
            };
        }

        internal static bool IsExecutable([NotNull] GenericSkill skillSlot)
        {
            var instanceData = (InstanceData)skillSlot.skillInstanceData;
            var tracker = instanceData.tracker;

            return tracker.target && !skillSlot.HasSkillOverrideOfPriority(GenericSkill.SkillOverridePriority.Contextual);
        }

        public override bool CanExecute([NotNull] GenericSkill skillSlot)
        {
            return IsExecutable(skillSlot) && base.CanExecute(skillSlot);
        }

        public override bool IsReady([NotNull] GenericSkill skillSlot)
        {
            return base.IsReady(skillSlot) && IsExecutable(skillSlot);
        }
    }
}

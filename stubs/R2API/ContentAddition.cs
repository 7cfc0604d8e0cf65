// Stand-in for R2API's ContentAddition, which registers new content with the game.
using System;
using System.Collections.Generic;
using EntityStates;
using RoR2;
using RoR2.Skills;
using UnityEngine;

namespace R2API
{
    // Each list holds what was registered, in order; the host reads them as the game's catalogs.
    public static class ContentAddition
    {
        public static readonly List<GameObject> Bodies = new List<GameObject>();
        public static readonly List<GameObject> Masters = new List<GameObject>();
        public static readonly List<SurvivorDef> Survivors = new List<SurvivorDef>();
        public static readonly List<Type> EntityStates = new List<Type>();
        public static readonly List<SkillDef> SkillDefs = new List<SkillDef>();
        public static readonly List<SkillFamily> SkillFamilies = new List<SkillFamily>();
        public static readonly List<BuffDef> BuffDefs = new List<BuffDef>();
        public static readonly List<GameObject> Projectiles = new List<GameObject>();
        public static readonly List<GameObject> Effects = new List<GameObject>();

        public static bool AddBody(GameObject bodyPrefab)
        {
            // Unlike R2API's AddBody, no CharacterBody component is required, and adding is not
            // refused once the game's catalogs are built.
            return Register(Bodies, bodyPrefab, "body");
        }

        public static bool AddMaster(GameObject masterPrefab)
        {
            return Register(Masters, masterPrefab, "master");
        }

        public static bool AddSurvivorDef(SurvivorDef survivorDef)
        {
            return Register(Survivors, survivorDef, "survivor");
        }

        public static void AddEntityState(Type entityStateType, out bool wasAdded)
        {
            // Only a concrete EntityState can be created by a state machine.
            if (entityStateType == null || entityStateType.IsAbstract || !typeof(EntityState).IsAssignableFrom(entityStateType))
            {
                Debug.LogError("ContentAddition: " + entityStateType + " is not an entity state");
                wasAdded = false;
                return;
            }
            wasAdded = Register(EntityStates, entityStateType, "entity state");
        }

        public static bool AddSkillDef(SkillDef skillDef)
        {
            return Register(SkillDefs, skillDef, "skill def");
        }

        public static bool AddSkillFamily(SkillFamily skillFamily)
        {
            return Register(SkillFamilies, skillFamily, "skill family");
        }

        public static bool AddBuffDef(BuffDef buffDef)
        {
            return Register(BuffDefs, buffDef, "buff def");
        }

        public static bool AddProjectile(GameObject projectilePrefab)
        {
            // R2API's AddProjectile refuses a prefab without a ProjectileController; here any
            // object is taken.
            return Register(Projectiles, projectilePrefab, "projectile");
        }

        public static bool AddEffect(GameObject effectPrefab)
        {
            return Register(Effects, effectPrefab, "effect");
        }

        // Content is registered once: null or a second registration of the same thing is refused.
        private static bool Register<T>(List<T> list, T item, string kind) where T : class
        {
            if (item == null)
            {
                Debug.LogError("ContentAddition: cannot add a null " + kind);
                return false;
            }
            if (list.Contains(item))
            {
                Debug.LogError("ContentAddition: " + kind + " " + item + " is already added");
                return false;
            }
            list.Add(item);
            return true;
        }
    }
}

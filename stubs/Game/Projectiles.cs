// Stand-in for the game's projectiles: ProjectileManager and the projectile components.
using UnityEngine;

namespace RoR2.Projectile
{
    public class ProjectileManager
    {
        private static ProjectileManager instanceValue;

        public static ProjectileManager instance => instanceValue ?? (instanceValue = new ProjectileManager());

        public void FireProjectile(GameObject prefab, Vector3 position, Quaternion rotation, GameObject owner, float damage, float force, bool crit,
            DamageColorIndex damageColorIndex = DamageColorIndex.Default, GameObject target = null, float speedOverride = -1f)
        {
            if (!prefab)
            {
                return;
            }
            // Spawned with a plain Instantiate and target is ignored, while the game's
            // ProjectileManager spawns on the network and hands target to the projectile's
            // ProjectileTargetComponent.
            GameObject projectile = Object.Instantiate(prefab, position, rotation);
            ProjectileController controller = projectile.GetComponent<ProjectileController>();
            if (controller)
            {
                controller.owner = owner;
                TeamComponent team = owner ? owner.GetComponent<TeamComponent>() : null;
                controller.teamIndex = team ? team.teamIndex : TeamIndex.None;
            }
            ProjectileDamage projectileDamage = projectile.GetComponent<ProjectileDamage>();
            if (projectileDamage)
            {
                projectileDamage.damage = damage;
                projectileDamage.force = force;
                projectileDamage.crit = crit;
                projectileDamage.damageColorIndex = damageColorIndex;
            }
            ProjectileSimple simple = projectile.GetComponent<ProjectileSimple>();
            if (simple && speedOverride > 0f)
            {
                simple.desiredForwardSpeed = speedOverride;
            }
            Debug.Log(Util.NameOf(owner) + " fires " + prefab.name + " from " + position + " along " + (rotation * Vector3.forward)
                + " for " + Util.Number(damage) + (crit ? " (crit)" : "") + (simple ? " at speed " + Util.Number(simple.desiredForwardSpeed) : ""));
        }
    }

    public class ProjectileController : MonoBehaviour
    {
        public bool allowPrediction = true;
        public GameObject ghostPrefab;
        public GameObject owner;

        internal TeamIndex teamIndex { get; set; } = TeamIndex.None;
    }

    public class ProjectileDamage : MonoBehaviour
    {
        public float damage;
        public float force;
        public bool crit;
        public DamageColorIndex damageColorIndex;
        public DamageType damageType;
    }

    public class ProjectileGhostController : MonoBehaviour
    {
    }

    public class ProjectileSimple : MonoBehaviour
    {
        public float lifetime = 5f;
        public float desiredForwardSpeed;

        private float stopwatch;

        // Flies straight; what it meets on the way this step is hit before it moves on.
        private void FixedUpdate()
        {
            Vector3 from = transform.position;
            // The transform moves directly and the swept segment goes to the impact check; the
            // game's ProjectileSimple drives its rigidbody's velocity and leaves collisions to
            // physics.
            Vector3 to = from + transform.forward * (desiredForwardSpeed * Time.fixedDeltaTime);
            transform.position = to;
            ProjectileSingleTargetImpact impact = GetComponent<ProjectileSingleTargetImpact>();
            if (impact && impact.TryImpact(from, to))
            {
                return;
            }
            stopwatch += Time.fixedDeltaTime;
            if (stopwatch >= lifetime)
            {
                Destroy(gameObject);
            }
        }
    }

    public class ProjectileSingleTargetImpact : MonoBehaviour
    {
        public GameObject impactEffect;

        private bool hasImpacted;

        // Sweeps the projectile's sphere from one point to the other and strikes the first enemy hurtbox met.
        internal bool TryImpact(Vector3 from, Vector3 to)
        {
            if (hasImpacted)
            {
                return true;
            }
            ProjectileController controller = GetComponent<ProjectileController>();
            GameObject owner = controller ? controller.owner : null;
            TeamMask enemies = TeamMask.GetEnemyTeams(controller ? controller.teamIndex : TeamIndex.None);
            SphereCollider sphere = GetComponent<SphereCollider>();
            float radius = sphere ? sphere.radius : 0.5f;
            // Samples half a radius apart, so nothing in the path slips between two of them.
            int samples = Mathf.Max(1, Mathf.CeilToInt(Vector3.Distance(from, to) / (radius * 0.5f)));
            for (int i = 0; i <= samples; i++)
            {
                Vector3 point = Vector3.Lerp(from, to, (float)i / samples);
                HurtBox nearest = null;
                // Only hurtboxes of enemy teams stop the projectile here and world geometry never
                // does, unlike the game's ProjectileSingleTargetImpact, which also impacts
                // terrain.
                foreach (Collider collider in Physics.OverlapSphere(point, radius, LayerIndex.entityPrecise.mask))
                {
                    HurtBox hurtBox = collider.GetComponent<HurtBox>();
                    if (hurtBox && hurtBox.healthComponent && hurtBox.healthComponent.alive && hurtBox.healthComponent.gameObject != owner
                        && enemies.HasTeam(hurtBox.teamIndex)
                        && (!nearest || Vector3.Distance(point, hurtBox.transform.position) < Vector3.Distance(point, nearest.transform.position)))
                    {
                        nearest = hurtBox;
                    }
                }
                if (nearest)
                {
                    Impact(nearest, point, owner);
                    return true;
                }
            }
            return false;
        }

        private void Impact(HurtBox hurtBox, Vector3 point, GameObject owner)
        {
            hasImpacted = true;
            transform.position = point;
            ProjectileDamage projectileDamage = GetComponent<ProjectileDamage>();
            DamageInfo damageInfo = new DamageInfo
            {
                damage = projectileDamage ? projectileDamage.damage : 0f,
                attacker = owner,
                inflictor = gameObject,
                force = transform.forward * (projectileDamage ? projectileDamage.force : 0f),
                crit = projectileDamage && projectileDamage.crit,
                position = point,
                damageColorIndex = projectileDamage ? projectileDamage.damageColorIndex : DamageColorIndex.Default,
                damageType = projectileDamage ? projectileDamage.damageType : DamageType.Generic
            };
            R2API.DamageAPI.ModdedDamageTypeHolderComponent holder = GetComponent<R2API.DamageAPI.ModdedDamageTypeHolderComponent>();
            if (holder)
            {
                holder.CopyTo(damageInfo);
            }
            hurtBox.healthComponent.TakeDamage(damageInfo);
            EffectManager.SimpleEffect(impactEffect, point, transform.rotation, true);
            Destroy(gameObject);
        }
    }
}

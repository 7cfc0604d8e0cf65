/*
 * Exercises the plug-in's content and each of Akali's skills. J1 reads what registration put into
 * ContentAddition. Every other test feeds text lines to the host through Round.Play, then asserts
 * on the player body, the enemies, live components found by type or name, posted sounds and state
 * machines. Game time moves only on "wait" lines, so each assertion reads the state at the total
 * time waited so far. Several tests assert, wait and assert again to bracket how long a state or
 * buff lasts. Tests run one at a time, each from the stage that Round's constructor clears.
 */
using System.Linq;
using R2API;
using RoR2;
using RoR2.Projectile;
using UnityEngine;
using UnityEngine.Networking;
using Xunit;

namespace Akali.Tests
{
    /// <summary>
    /// One test a job, each from the plug-in as the host loads it, through a spawned body driven
    /// by keys, aim and the engine's steps.
    /// </summary>
    public class JobTests : Round
    {
        [Fact]
        public void J1_AwakeRegistersTheCharacter()
        {
            GameObject body = ContentAddition.Bodies.Single();
            CharacterBody stats = body.GetComponent<CharacterBody>();
            Assert.Equal("AkaliBody", body.name);
            // The eleven values are compared as boxed objects, so each literal must have the
            // field's exact type: the jump count is the int 2, while the others are floats, and a
            // boxed 2f would not equal a boxed int 2.
            Assert.Equal(new object[] { "AKALI_NAME", "AKALI_SUBTITLE", 110f, 35f, 1f, 7f, 12f, 2.4f, 20f, 2, 1.45f },
                new object[] { stats.baseNameToken, stats.subtitleNameToken, stats.baseMaxHealth, stats.levelMaxHealth, stats.baseRegen, stats.baseMoveSpeed, stats.baseDamage, stats.levelDamage, stats.baseArmor, stats.baseJumpCount, stats.sprintingSpeedMultiplier });
            Transform modelBase = body.transform.Find("ModelBase");
            Assert.Same(modelBase.Find("akali"), body.GetComponent<ModelLocator>().modelTransform);
            Assert.Same(modelBase.Find("AimOrigin"), stats.aimOriginTransform);
            Assert.Equal(new Vector3(0f, 1.4f, 0f), stats.aimOriginTransform.localPosition);
            CharacterModel.RendererInfo[] renderers = modelBase.GetComponentInChildren<CharacterModel>().baseRendererInfos;
            Assert.Equal(34, renderers.Length);
            Assert.Equal("HGWavyCloth", renderers.Single(info => info.renderer.name == "skin14").defaultMaterial.shader.name);
            HurtBox hurtBox = body.GetComponentInChildren<HurtBox>();
            Assert.True(hurtBox.isBullseye && hurtBox.name == "collider");
            // The names are compared as a sequence, so the order of the state machines in
            // NetworkStateMachine matters as well as the names.
            Assert.Equal(new[] { "Body", "Weapon", "PoppyBomb", "PoppyBombDetonate" }, body.GetComponent<NetworkStateMachine>().stateMachines.Select(machine => machine.customName));
            Assert.Equal(typeof(CharacterMain), body.GetComponent<EntityStateMachine>().mainStateType.stateType);
            Assert.Equal(typeof(EntityStates.Commando.DeathState), body.GetComponent<CharacterDeathBehavior>().deathState.stateType);

            SurvivorDef survivor = ContentAddition.Survivors.Single();
            Assert.Equal("Akali The Rogue Assassin AkaliDisplay 0.2", Language.GetString(survivor.cachedName) + " " + Language.GetString(stats.subtitleNameToken) + " " + survivor.displayPrefab.name + " " + survivor.desiredSortPosition);
            Assert.False(survivor.displayPrefab.GetComponentInChildren<CharacterModel>().enabled);
            GameObject master = ContentAddition.Masters.Single();
            Assert.True(master.name == "AkaliMaster" && master.GetComponent<CharacterMaster>().bodyPrefab == body);

            // Each family is judged by its first variant only, and the four families must come in
            // this order, each paired with the state machine its skill activates on.
            Assert.Equal(new[] { "Five Point Strike Weapon", "Shuriken Flip Body", "Twilight Shroud PoppyBomb", "Perfect Execution Body" },
                ContentAddition.SkillFamilies.Select(family => Language.GetString(family.variants[0].skillDef.skillNameToken) + " " + family.variants[0].skillDef.activationStateMachineName));
            Assert.IsType<AkaliSkillDef>(MainPlugin.special);
            // specialCast is the skill the special slot switches to after a first cast (see J6),
            // yet it must stay out of the registered skill defs.
            Assert.DoesNotContain(MainPlugin.specialCast, ContentAddition.SkillDefs);
            Assert.Equal("Assassin's Mark", Language.GetString(body.GetComponent<SkillLocator>().passiveSkill.skillNameToken));
            Assert.Equal(8, ContentAddition.EntityStates.Count);
            Assert.Equal(4, ContentAddition.BuffDefs.Count);
        }

        [Fact]
        public void J2_ASkinShowsOnlyItsOwnBodyAndWeapon()
        {
            Play("akali 12 0 0 0", "wait 0.04");

            Transform model = Akali.modelLocator.modelTransform;
            Assert.Equal(new[] { "skin12", "skin12Weapon" }, model.GetComponentsInChildren<SkinnedMeshRenderer>().Select(renderer => renderer.name));
            Assert.Equal("True Damage", Language.GetString(model.GetComponent<ModelSkinController>().skins[12].nameToken));
        }

        [Fact]
        public void J3_FivePointStrikeThrowsThreeKunaiThatHitTagged()
        {
            Play("akali 0 0 0 0", "enemy 20 0 0 1000", "aim 20 1 0", "wait 0.1", "down primary", "wait 0.02", "up primary", "wait 0.46");

            // 36 is three times the base damage of 12 checked in J1, one hit for each of the three
            // kunai in the test's name.
            Assert.Equal(36f, Lost());
            // The Weapon machine is still in Primary 0.48 s after the press and back to Idle by
            // 0.68 s, which brackets how long the attack state lasts.
            Assert.IsType<Primary>(EntityStateMachine.FindByCustomName(host.Player, "Weapon").state);
            Assert.Single(Live<RadialIndicatorRotationBehaviour>());
            Play("wait 0.2");
            Assert.IsType<EntityStates.Idle>(EntityStateMachine.FindByCustomName(host.Player, "Weapon").state);
        }

        [Fact]
        public void J4_ShurikenFlipThrowsFiveShurikenAndFlipsBack()
        {
            Play("akali 0 0 0 0", "aim 20 1 0", "wait 0.1", "down secondary", "wait 0.02", "up secondary", "wait 0.12");

            ProjectileDamage[] shuriken = Live<ProjectileDamage>();
            Assert.Equal(5, shuriken.Length);
            // Each of the five shuriken must deal 18 damage, fly at a forward speed of 220 and be
            // a clone of the base projectile prefab.
            Assert.All(shuriken, projectile => Assert.Equal((18f, 220f, "ShurikenBaseProjectile(Clone)"), (projectile.damage, projectile.GetComponent<ProjectileSimple>().desiredForwardSpeed, projectile.name)));
            Assert.Contains(AkSoundEngine.Posted, sound => sound.eventId == Sounds.Play_Akali_Base_E_Cast && sound.gameObject == host.Player);
            Play("wait 0.4");
            // The aim points toward +x, so the flip carries the body the other way: 0.54 s after
            // the press, x lies between -39 and -34 and the Body machine is back in CharacterMain.
            Assert.InRange(Akali.transform.position.x, -39f, -34f);
            Assert.IsType<CharacterMain>(EntityStateMachine.FindByCustomName(host.Player, "Body").state);
        }

        [Fact]
        public void J5_TwilightShroudBlinksToTheMarkAndSmokeCloaksAndSlows()
        {
            Play("akali 0 0 0 0", "enemy 24 0 0 1000", "aim 20 0 0", "wait 0.1", "down utility", "wait 0.5");

            GameObject marker = Named("HuntressArrowRainIndicator").Single();
            // The marker lands within 0.1 of the aimed point (20, 0, 0), not on the enemy at x 24,
            // and is scaled to 12 on each axis.
            Assert.Equal(Vector3.one * 12f, marker.transform.localScale);
            Assert.InRange(Vector3.Distance(marker.transform.position, new Vector3(20f, 0f, 0f)), 0f, 0.1f);
            Play("up utility", "wait 0.1");
            // Releasing the key puts the body's feet exactly on the marker and the smoke indicator
            // there too. Both cloak buffs and the enemy's Slow60 are checked after the same
            // release.
            Assert.Equal(marker.transform.position, Akali.footPosition);
            Assert.Equal(marker.transform.position, Named("AkaliSmokeIndicator").Single().transform.position);
            Assert.True(Akali.HasBuff(RoR2Content.Buffs.Cloak) && Akali.HasBuff(RoR2Content.Buffs.CloakSpeed));
            Assert.True(Enemy().body.HasBuff(RoR2Content.Buffs.Slow60));
            Assert.Contains(AkSoundEngine.Posted, sound => sound.eventId == Sounds.Play_Akali_Base_W_Cast);

            // A remote player's copy of the aim waits for its owner to end it.
            host.Player.GetComponent<NetworkIdentity>().hasAuthority = false;
            EntityStateMachine poppyBomb = EntityStateMachine.FindByCustomName(host.Player, "PoppyBomb");
            poppyBomb.SetNextState(new Utility());
            Play("wait 0.1");
            Assert.IsType<Utility>(poppyBomb.state);
        }

        [Fact]
        public void J6_PerfectExecutionDashesAtTheTrackedEnemy()
        {
            Play("akali 0 0 0 0", "enemy 20 0 0 1000", "aim 20 1 0", "wait 0.1");
            GenericSkill special = host.Player.GetComponent<SkillLocator>().special;

            Assert.True(special.IsReady());
            // Before any cast, the special is ready and the tracking indicator sits exactly on the
            // enemy's hurt box.
            Assert.Equal(Enemy().body.GetComponentInChildren<HurtBox>().transform.position, Named("AkaliIndicator").Single().transform.position);
            Play("down special", "wait 0.02", "up special", "wait 0.1");
            // Invincibility is on 0.1 s after release and off again 0.3 s later. By then the dash
            // has dealt 108 and the slot holds the second-cast skill.
            Assert.True(Akali.HasBuff(RoR2Content.Buffs.HiddenInvincibility));
            Play("wait 0.3");
            Assert.Equal(108f, Lost());
            Assert.Same(MainPlugin.specialCast, special.skillDef);
            Assert.False(Akali.HasBuff(RoR2Content.Buffs.HiddenInvincibility));
        }

        [Fact]
        public void J7_TheSecondCastDashesAlongTheAimThroughEnemies()
        {
            Play("akali 0 0 0 0", "enemy 20 0 0 1000", "aim 20 1 0", "wait 0.1", "down special", "wait 0.02", "up special", "wait 0.4");
            float start = Akali.transform.position.x;

            Play("down special", "wait 0.02", "up special", "wait 0.4");
            // 216 is twice the 108 of the first cast seen in J6, so the second dash hits the enemy
            // for the same amount. It lowers x by 110 to 130 and returns the slot to the
            // first-cast skill.
            Assert.Equal(216f, Lost());
            Assert.InRange(start - Akali.transform.position.x, 110f, 130f);
            Assert.Same(MainPlugin.special, host.Player.GetComponent<SkillLocator>().special.skillDef);
        }

        [Fact]
        public void J8_LeavingTheRingEmpowersAndASkillSpendsIt()
        {
            Play("akali 0 0 0 0", "enemy 20 0 0 1000", "aim 20 1 0", "wait 0.1", "down primary", "wait 0.02", "up primary", "wait 0.6");
            Transform ring = Live<RadialIndicatorRotationBehaviour>().Single().transform;

            // The ring is centred on the enemy's feet, with a scale of 45 on each axis.
            Assert.Equal((Enemy().body.footPosition, Vector3.one * 45f), (ring.position, ring.localScale));
            // Moving along -x for 4 s takes the body out of the ring. 8.75 is 1.25 times J1's base
            // move speed of 7, and 25 is J1's base armor of 20 plus 5.
            Play("move -1 0", "wait 4", "move 0 0", "wait 0.1");
            Assert.True(Akali.HasBuff(Prefabs.passiveEmpower));
            Assert.Equal((1, 8.75f, 25f), (Akali.GetBuffCount(Prefabs.passive), Akali.moveSpeed, Akali.armor));
            // Once empowered, the ring is gone and two buff effects show. The next primary spends
            // the empower and clears those effects.
            Assert.Empty(Live<RadialIndicatorRotationBehaviour>());
            Assert.Equal(2, Named("basePassiveBuffEffect").Length);
            Play("down primary", "wait 0.02", "up primary", "wait 0.1");
            Assert.False(Akali.HasBuff(Prefabs.passiveEmpower));
            Assert.Empty(Named("basePassiveBuffEffect"));

            // Two bodies on one peer each keep a ring of their own.
            host.Clear();
            // The second pair repeats the first 200 units further along x, so each body has its
            // own enemy and ring. Neither body leaves its ring, so neither is empowered.
            Play("akali 0 0 0 0", "enemy 20 0 0 1000", "aim 20 1 0", "wait 0.1", "down primary", "wait 0.02", "up primary", "wait 0.6",
                "akali 0 200 0 0", "enemy 220 0 0 1000", "aim 220 1 0", "wait 0.1", "down primary", "wait 0.02", "up primary", "wait 0.6");
            Assert.Equal(2, Live<RadialIndicatorRotationBehaviour>().Length);
            Assert.DoesNotContain(Live<CharacterBody>(), body => body.HasBuff(Prefabs.passiveEmpower));
        }

        [Fact]
        public void J9_IconsFollowTheEmpower()
        {
            Play("akali 0 0 0 0", "wait 0.04");
            Assert.Equal("primary secondary special special2", Icons());

            // The empower is added straight through the command, without leaving a ring. The icons
            // switch to their empowered names until a primary spends it.
            host.Player.GetComponent<AkaliBehaviour>().CallCmdAddEmpowerBuff();
            Play("wait 0.04");
            Assert.Equal("primary2 secondary2 specialEx special2Ex", Icons());
            Play("down primary", "wait 0.02", "up primary", "wait 0.04");
            Assert.Equal("primary secondary special special2", Icons());
        }

        /// <summary>
        /// Joins the icon names of primary, secondary, special and second-cast special in that
        /// order, separated by spaces, so one string comparison checks all four.
        /// </summary>
        private static string Icons()
        {
            return string.Join(" ", new[] { MainPlugin.primary, MainPlugin.secondary, MainPlugin.special, MainPlugin.specialCast }.Select(skill => skill.icon.name));
        }
    }
}

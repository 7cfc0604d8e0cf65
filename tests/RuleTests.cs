/*
 * Drives scripted rounds of Akali against dummy enemies and checks the projectiles, sounds, buffs,
 * damage and body states that result. Each test passes Play a sequence of commands that place
 * Akali and enemies, aim, press and release skill keys and advance time. It then reads the scene
 * through the Round helpers Live, Named, Lost and Enemy. Order matters: Akali and her targets are
 * set up before any key is pressed. Waits between casts let earlier projectiles and effects end,
 * so later queries see only the newest cast.
 */
using System.Linq;
using RoR2;
using RoR2.Projectile;
using UnityEngine;
using Xunit;

namespace Akali.Tests
{
    /// <summary>
    /// The rules and branches that the jobs rest on.
    /// </summary>
    public class RuleTests : Round
    {
        [Theory]
        [InlineData(3, "KunaiBaseProjectile", "Play_Akali_Base_Q_Cast", "trackerIcon")]
        [InlineData(4, "KunaiSkin04Projectile", null, "skin04TrackerIcon")]
        [InlineData(10, "KunaiSkin15Projectile", "Play_Akali_Skin15_Q_Cast", "trackerIcon")]
        [InlineData(12, "KunaiSkin12Projectile", "Play_Akali_Skin12_Q_Cast", "skin12TrackerIcon")]
        [InlineData(15, "KunaiSkin15Projectile", "Play_Akali_Skin15_Q_Cast", "skin15TrackerIcon")]
        [InlineData(16, "KunaiSkin16Projectile", "Play_Akali_Skin16_Q_Cast", "skin16TrackerIcon")]
        public void SkinPicksItsKunaiCastSoundAndTrackerIcon(int skin, string kunai, string castSound, string trackerIcon)
        {
            Play("akali " + skin + " 0 0 0", "enemy 20 0 0 1000", "aim 20 1 0", "wait 0.1");
            // The tracker sprite is checked before any cast, so it depends on the skin alone. Skin
            // 10 shares skin 15's kunai and sound but keeps the default icon.
            Assert.Equal(trackerIcon, Live<SpriteRenderer>().Single(renderer => renderer.name == "Core Pip").sprite.name);

            // Remembers how many events were already posted, so only sounds from this cast are
            // compared.
            int posted = AkSoundEngine.Posted.Count;
            Play("down primary", "wait 0.02", "up primary", "wait 0.18");
            Assert.Equal(kunai + "(Clone)", Live<ProjectileDamage>().Select(projectile => projectile.name).Distinct().Single());
            // Keeps only events posted on the player object, which drops sounds from other
            // objects.
            uint[] sounds = AkSoundEngine.Posted.Skip(posted).Where(sound => sound.gameObject == host.Player).Select(sound => sound.eventId).ToArray();
            // Looks up the expected event id on Sounds by field name through reflection. A null
            // name, as for skin 4, expects no cast sound at all.
            Assert.Equal(castSound == null ? new uint[0] : new[] { (uint)typeof(Sounds).GetField(castSound).GetValue(null) }, sounds);
        }

        [Fact]
        public void KunaiCountAndTimingFollowAttackSpeed()
        {
            Play("akali 0 0 0 0", "aim 20 1 0", "wait 0.04");
            // Doubling base attack speed must be followed by RecalculateStats, or the cast still
            // uses the old rate.
            Akali.baseAttackSpeed = 2f;
            Akali.RecalculateStats();

            Play("down primary", "wait 0.02", "up primary", "wait 0.08");
            // Six kunai are alive within 0.08 seconds of release. The Weapon machine is back to
            // Idle 0.24 seconds later.
            Assert.Equal(6, Live<ProjectileDamage>().Length);
            Play("wait 0.24");
            Assert.IsType<EntityStates.Idle>(EntityStateMachine.FindByCustomName(host.Player, "Weapon").state);
        }

        [Theory]
        [InlineData("primary", 12f, 18f)]
        [InlineData("secondary", 18f, 27f)]
        public void ThrownSkillsDealMoreEmpoweredAndSpendIt(string key, float damage, float empowered)
        {
            Play("akali 0 0 0 0", "aim 20 1 0", "wait 0.04", "down " + key, "wait 0.02", "up " + key, "wait 0.12");
            // Unempowered kunai carry 12 for primary and 18 for secondary.
            Assert.All(Live<ProjectileDamage>(), projectile => Assert.Equal(damage, projectile.damage));

            // Any first-throw projectile still alive would fail the Assert.All below, so this wait
            // must outlast them.
            Play("wait 4");
            host.Player.GetComponent<AkaliBehaviour>().CallCmdAddEmpowerBuff();
            Play("down " + key, "wait 0.02", "up " + key, "wait 0.12");
            // Empowered damage is 1.5 times the base: 12 becomes 18, and 18 becomes 27.
            Assert.All(Live<ProjectileDamage>(), projectile => Assert.Equal(empowered, projectile.damage));
            Assert.False(Akali.HasBuff(Prefabs.passiveEmpower));
        }

        [Fact]
        public void EmpoweredPerfectExecutionDeals1350PercentAndSpendsIt()
        {
            Play("akali 0 0 0 0", "enemy 20 0 0 1000", "aim 20 1 0", "wait 0.1");
            host.Player.GetComponent<AkaliBehaviour>().CallCmdAddEmpowerBuff();

            Play("down special", "wait 0.02", "up special", "wait 0.4");
            // 162 is 13.5 times 12, the unempowered primary damage. That ratio is the 1350 percent
            // in the test's name.
            Assert.Equal(162f, Lost());
            Assert.False(Akali.HasBuff(Prefabs.passiveEmpower));
        }

        [Fact]
        public void PerfectExecutionNeedsATargetWithin35Units()
        {
            Play("akali 0 0 0 0", "enemy 40 0 0 1000", "aim 40 1 0", "wait 0.1");
            GenericSkill special = host.Player.GetComponent<SkillLocator>().special;

            // An enemy at 40 units lies beyond the 35-unit range, so the special is not ready.
            // Pressing it leaves Body in CharacterMain, deals no damage and shows no indicator.
            Assert.False(special.IsReady());
            Play("down special", "wait 0.1", "up special");
            Assert.IsType<CharacterMain>(EntityStateMachine.FindByCustomName(host.Player, "Body").state);
            Assert.Equal(0f, Lost());
            Assert.Empty(Named("AkaliIndicator"));
            // Once an enemy stands at 30 units, inside the range, the special becomes ready.
            Play("enemy 30 0 0 1000", "aim 30 1 0", "wait 0.1");
            Assert.True(special.IsReady());
        }

        [Theory]
        [InlineData(false, 800f, true)]
        [InlineData(false, 801f, false)]
        [InlineData(true, 1500f, true)]
        [InlineData(true, 1501f, false)]
        public void SecondCastExecutesAtOrBelowItsThreshold(bool empowered, float health, bool executed)
        {
            Play("akali 0 0 0 0", "enemy 20 0 0 10000", "aim 20 1 0", "wait 0.1", "down special", "wait 0.02", "up special", "wait 0.4");
            Enemy().health = health;
            if (empowered)
            {
                host.Player.GetComponent<AkaliBehaviour>().CallCmdAddEmpowerBuff();
            }

            Play("down special", "wait 0.02", "up special", "wait 0.4");
            // Execution drops health to 0 at 800 or less, or at 1500 or less when empowered.
            // Otherwise the second cast deals 108, or 162 when empowered. For example, 801 health
            // leaves 693.
            Assert.Equal(executed ? 0f : health - (empowered ? 162f : 108f), Enemy().health);
            Assert.Equal(executed, Named("AkaliBaseExecuteImpactEffect").Length == 1);
        }

        [Fact]
        public void OneRingAtATimeAndPassiveStacksCapAtTwoRefreshed()
        {
            // Two enemies 1.4 units apart both take damage from one throw, yet only one ring
            // indicator exists.
            Play("akali 0 0 0 0", "enemy 20 0 0.7 1000", "enemy 20 0 -0.7 1000", "aim 20 1 0", "wait 0.1", "down primary", "wait 0.02", "up primary", "wait 0.6");
            Assert.True(Lost(0) > 0f && Lost(1) > 0f);
            Assert.Single(Live<RadialIndicatorRotationBehaviour>());

            AkaliBehaviour behaviour = host.Player.GetComponent<AkaliBehaviour>();
            // Three stacks are added one second apart.
            for (int i = 0; i < 3; i++)
            {
                behaviour.CallCmdAddEmpowerBuff();
                Play("wait 1");
            }
            Play("wait 0.5");
            // At 1.5 seconds after the last add, the count is held at 2, with move speed 10.5 and
            // armor 30.
            Assert.Equal((2, 10.5f, 30f), (Akali.GetBuffCount(Prefabs.passive), Akali.moveSpeed, Akali.armor));
            // By 3.1 seconds after the last add, all stacks have expired.
            Play("wait 1.6");
            Assert.Equal(0, Akali.GetBuffCount(Prefabs.passive));
        }

        [Fact]
        public void TwilightShroudWithNoGroundUnderTheAimLeavesAkaliInPlace()
        {
            // The aim point is 1000 units up and Utility is held for 0.5 seconds. Akali stays at
            // the origin, and the smoke indicator sits at x 0.
            Play("akali 0 0 0 0", "aim 0 1000 0", "wait 0.1", "down utility", "wait 0.5", "up utility", "wait 2");

            Assert.Equal(Vector3.zero, Akali.footPosition);
            Assert.Equal(0f, Named("AkaliSmokeIndicator").Single().transform.position.x);
        }
    }
}

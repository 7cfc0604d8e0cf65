/*
 * Drives the loaded plug-in from text commands. The constructor runs its setup once per process:
 * it turns on the network server, adds MainPlugin to a manager object and lays a ground box,
 * keeping both in static fields shared by every Host. Run splits a line into a command word and
 * invariant-culture numbers, then spawns Akali or an enemy, sets the aim point or walk, presses or
 * releases a key, or waits and reports. Wait feeds the held keys, walk and aim into the player's
 * InputBankTest before each fixed step. Clear destroys every other root object and resets the
 * per-round input state.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using R2API;
using RoR2;
using RoR2.Skills;
using UnityEngine;
using UnityEngine.Networking;

namespace Akali.Example
{
    /// <summary>
    /// Plays the host's part around the plug-in: starts the stand-in engine as a host, loads the
    /// plug-in as BepInEx does, lays a stage, and turns a player's actions into spawns, keys, aim
    /// and engine steps.
    /// </summary>
    public class Host
    {
        /// <summary>
        /// Order matters: Report prints locator slot i under Keys[i], and Wait maps these names to
        /// skill1 to skill4 in the same order.
        /// </summary>
        public static readonly string[] Keys = { "primary", "secondary", "utility", "special" };

        /// <summary>
        /// Static, so a second Host reuses the plug-in and stage already loaded instead of loading
        /// them again; Clear spares these two objects.
        /// </summary>
        private static GameObject loader;
        private static GameObject ground;

        public GameObject Player;
        public readonly List<GameObject> Enemies = new List<GameObject>();

        private readonly TextWriter output;
        /// <summary>
        /// Names from Keys currently held; a set, so two downs of the same key need only one up to
        /// release it.
        /// </summary>
        private readonly HashSet<string> held = new HashSet<string>();
        /// <summary>
        /// World point to aim at; null until an aim line is read, and while null Wait leaves the
        /// body's aim direction as it stands.
        /// </summary>
        private Vector3? aimPoint;
        /// <summary>
        /// Walk vector on the ground plane; its y is always 0.
        /// </summary>
        private Vector3 move;

        public Host(TextWriter output)
        {
            this.output = output;
            // Unity's bool conversion is true while the manager object exists, so this setup runs
            // once per process, however many Hosts are made.
            if (!loader)
            {
                // The game runs as a host: server and local client in one process.
                NetworkServer.active = true;
                loader = new GameObject("BepInEx_Manager");
                loader.AddComponent<MainPlugin>();
                // A stage with flat ground whose top is at height 0.
                ground = new GameObject("Ground");
                ground.layer = LayerIndex.world.intVal;
                ground.transform.position = new Vector3(0f, -5f, 0f);
                ground.AddComponent<BoxCollider>().size = new Vector3(2000f, 10f, 2000f);
                // One engine step lets what the plug-in destroyed while loading go.
                Time.Step();
            }
        }

        /// <summary>
        /// Removes everything spawned on the stage, so a new round starts from the loaded plug-in.
        /// </summary>
        public void Clear()
        {
            foreach (Transform transform in UnityEngine.Object.FindObjectsOfType<Transform>())
            {
                // Only root objects are destroyed, their children go with them; the manager and
                // the ground stay, so the plug-in remains loaded.
                if (!transform.parent && transform.gameObject != loader && transform.gameObject != ground)
                {
                    // Deactivated first, so nothing of it acts in the step that destroys it.
                    transform.gameObject.SetActive(false);
                    UnityEngine.Object.Destroy(transform.gameObject);
                }
            }
            Player = null;
            Enemies.Clear();
            held.Clear();
            aimPoint = null;
            move = Vector3.zero;
            // Unity carries out Destroy at the end of the frame, so this step makes the removals
            // happen before the next round begins.
            Time.Step();
        }

        /// <summary>
        /// Prints the first body, survivor and master registered through ContentAddition, each
        /// registered skill family by its first variant's name, and every skin on the body's
        /// ModelSkinController, with tokens turned into text by Language.
        /// </summary>
        public void PrintRegistration()
        {
            GameObject body = ContentAddition.Bodies[0];
            SurvivorDef survivor = ContentAddition.Survivors[0];
            GameObject master = ContentAddition.Masters[0];
            output.WriteLine("body " + body.name);
            output.WriteLine("survivor " + Language.GetString(survivor.cachedName) + ", " + Language.GetString(body.GetComponent<CharacterBody>().subtitleNameToken) + " (display " + survivor.displayPrefab.name + ")");
            output.WriteLine("master " + master.name + " with body " + master.GetComponent<CharacterMaster>().bodyPrefab.name);
            foreach (SkillFamily family in ContentAddition.SkillFamilies)
            {
                output.WriteLine("skill family: " + Language.GetString(family.variants[0].skillDef.skillNameToken));
            }
            SkinDef[] skins = body.GetComponentInChildren<ModelSkinController>().skins;
            for (int i = 0; i < skins.Length; i++)
            {
                output.WriteLine("skin " + i + ": " + Language.GetString(skins[i].nameToken));
            }
        }

        /// <summary>
        /// Carries out one line of input; a line it can't read is named and skipped.
        /// </summary>
        public void Run(string line)
        {
            // Spaces and tabs both split words and empty entries are dropped; a blank line, or one
            // whose first word starts with #, is silently ignored.
            string[] words = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0 || words[0].StartsWith("#"))
            {
                return;
            }
            // Every word after the command is parsed as an invariant-culture float; ok turns false
            // if any fails. For "down primary" ok is false, since "primary" is no number, which is
            // why down and up check words rather than ok.
            float[] numbers = new float[words.Length - 1];
            bool ok = true;
            for (int i = 1; i < words.Length; i++)
            {
                ok &= float.TryParse(words[i], NumberStyles.Float, CultureInfo.InvariantCulture, out numbers[i - 1]);
            }
            switch (words[0])
            {
                // Needs a skin index, a whole number from 0 to 16 (2.5 fails the % 1 test), then
                // foot x y z: "akali 1 0 0 5" spawns skin 1 with its feet at (0, 0, 5). A second
                // akali line points Player at the new body and leaves the earlier one on the
                // stage.
                case "akali" when ok && numbers.Length == 4 && numbers[0] >= 0 && numbers[0] <= 16 && numbers[0] % 1 == 0:
                    Player = Spawn(MainPlugin.characterPrefab, "Akali", new Vector3(numbers[1], numbers[2], numbers[3]), TeamIndex.Player);
                    // By the body's hasEffectiveAuthority rule, a set hasAuthority makes this body
                    // act with authority, as the local player's would.
                    Player.GetComponent<NetworkIdentity>().hasAuthority = true;
                    Player.GetComponent<CharacterBody>().skinIndex = (uint)numbers[0];
                    return;
                // Takes foot x y z and a max health above zero. "enemy 0 0 10 500" spawns Enemy1
                // at (0, 0, 10); names count up from Enemies.Count, so they restart at Enemy1
                // after Clear.
                case "enemy" when ok && numbers.Length == 4 && numbers[3] > 0:
                    GameObject enemy = Spawn(LegacyResourcesAPI.Load<GameObject>("Prefabs/CharacterBodies/CommandoBody"), "Enemy" + (Enemies.Count + 1), new Vector3(numbers[0], numbers[1], numbers[2]), TeamIndex.Monster);
                    CharacterBody enemyBody = enemy.GetComponent<CharacterBody>();
                    enemyBody.baseMaxHealth = numbers[3];
                    // Max health is base plus levelMaxHealth times (level − 1), so zeroing the
                    // level term keeps max health at exactly the number given.
                    enemyBody.levelMaxHealth = 0f;
                    Enemies.Add(enemy);
                    return;
                // A world point; Wait turns it into a direction from the body's current aim origin
                // on every step, so the aim stays on that point while the body moves.
                case "aim" when ok && numbers.Length == 3:
                    aimPoint = new Vector3(numbers[0], numbers[1], numbers[2]);
                    return;
                // Takes x and z of the walk; "move 0 0" stops the body.
                case "move" when ok && numbers.Length == 2:
                    move = new Vector3(numbers[0], 0f, numbers[1]);
                    return;
                case "down" when words.Length == 2 && Keys.Contains(words[1]):
                    held.Add(words[1]);
                    return;
                case "up" when words.Length == 2 && Keys.Contains(words[1]):
                    held.Remove(words[1]);
                    return;
                // Seconds must be 0 or more; "wait 0" runs no step but still reports.
                case "wait" when ok && numbers.Length == 1 && numbers[0] >= 0:
                    Wait(numbers[0]);
                    Report();
                    return;
            }
            // Reached by an unknown command, a wrong count of arguments or a number outside its
            // range.
            output.WriteLine("can't read the line \"" + line + "\"; skipped");
        }

        /// <summary>
        /// Instantiates the prefab, names it, sets its team, then teleports the body so its feet
        /// stand at foot.
        /// </summary>
        private static GameObject Spawn(GameObject prefab, string name, Vector3 foot, TeamIndex team)
        {
            GameObject body = UnityEngine.Object.Instantiate(prefab);
            body.name = name;
            body.GetComponent<TeamComponent>().teamIndex = team;
            TeleportHelper.TeleportBody(body.GetComponent<CharacterBody>(), foot);
            return body;
        }

        /// <summary>
        /// Runs the engine's fixed steps for that long, feeding the held keys, the walk and the aim
        /// to the player's body before each step, as the game's player controller does.
        /// </summary>
        public void Wait(float seconds)
        {
            // Rounds up to whole fixed steps, and the 0.001-step slack stops float error from
            // adding one: with a fixedDeltaTime of 0.02, "wait 0.1" gives 5 steps even if the
            // quotient comes out a hair over 5, "wait 0.11" gives 6 and "wait 0" gives 0.
            int steps = Mathf.CeilToInt(seconds / Time.fixedDeltaTime - 0.001f);
            for (int i = 0; i < steps; i++)
            {
                // Checked on every step, since the body can be destroyed partway through a wait.
                if (Player)
                {
                    InputBankTest input = Player.GetComponent<InputBankTest>();
                    // Every key is pushed on every step, held or not, so each button's state
                    // advances once per fixed step.
                    input.skill1.PushState(held.Contains("primary"));
                    input.skill2.PushState(held.Contains("secondary"));
                    input.skill3.PushState(held.Contains("utility"));
                    input.skill4.PushState(held.Contains("special"));
                    input.moveVector = move;
                    if (aimPoint.HasValue)
                    {
                        // Recomputed from the current aim origin on each step, so the direction
                        // keeps pointing at the same world point.
                        input.aimDirection = aimPoint.Value - input.aimOrigin;
                    }
                }
                Time.Step();
            }
        }

        /// <summary>
        /// Prints the time, then Akali's position, stats and buffs, each state machine with its
        /// current state type, each skill slot, and the tracker's target, then each enemy's
        /// position, health, buffs and life.
        /// </summary>
        public void Report()
        {
            output.WriteLine("-- at " + Time.time.ToString("0.00", CultureInfo.InvariantCulture) + " s");
            if (Player)
            {
                CharacterBody body = Player.GetComponent<CharacterBody>();
                output.WriteLine("Akali at " + body.transform.position + ", health " + Number(body.healthComponent.health) + ", move speed " + Number(body.moveSpeed) + ", armor " + Number(body.armor) + ", buffs " + Buffs(body));
                output.WriteLine("  states: " + string.Join(", ", Player.GetComponents<EntityStateMachine>().Select(machine => machine.customName + " " + (machine.state == null ? "none" : machine.state.GetType().Name))));
                SkillLocator locator = Player.GetComponent<SkillLocator>();
                GenericSkill[] slots = { locator.primary, locator.secondary, locator.utility, locator.special };
                for (int i = 0; i < slots.Length; i++)
                {
                    GenericSkill slot = slots[i];
                    // A slot whose skill is MainPlugin.specialCast is labelled as the second cast;
                    // its icon prints as "none" when unset.
                    output.WriteLine("  " + Keys[i] + ": " + Language.GetString(slot.skillDef.skillNameToken) + (slot.skillDef == MainPlugin.specialCast ? " (second cast)" : "") + ", icon " + (slot.icon ? slot.icon.name : "none") + ", stock " + slot.stock + ", " + (slot.IsReady() ? "ready" : "not ready"));
                }
                HurtBox target = Player.GetComponent<AkaliTrackerBehaviour>().GetTrackingTarget();
                // The target is named by the body that owns the tracked hurtbox.
                output.WriteLine("  tracker target: " + (target ? target.healthComponent.body.name : "none"));
            }
            foreach (GameObject enemy in Enemies)
            {
                CharacterBody body = enemy.GetComponent<CharacterBody>();
                output.WriteLine(enemy.name + " at " + body.transform.position + ", health " + Number(body.healthComponent.health) + "/" + Number(body.healthComponent.fullHealth) + ", buffs " + Buffs(body) + (body.healthComponent.alive ? ", alive" : ", dead"));
            }
        }

        /// <summary>
        /// The game's buffs that the plug-in uses, and the plug-in's own, by name.
        /// </summary>
        public static IEnumerable<KeyValuePair<string, BuffDef>> KnownBuffs()
        {
            // The plug-in's buffs get short names, and the game's buffs use their asset names,
            // such as Cloak; Report lists held buffs in this order.
            yield return new KeyValuePair<string, BuffDef>("passive", Prefabs.passive);
            yield return new KeyValuePair<string, BuffDef>("empower", Prefabs.passiveEmpower);
            yield return new KeyValuePair<string, BuffDef>("invis", Prefabs.invis);
            yield return new KeyValuePair<string, BuffDef>("hit", Prefabs.recentlyHit);
            foreach (BuffDef buff in new[] { RoR2Content.Buffs.Cloak, RoR2Content.Buffs.CloakSpeed, RoR2Content.Buffs.Slow60, RoR2Content.Buffs.HiddenInvincibility })
            {
                yield return new KeyValuePair<string, BuffDef>(buff.name, buff);
            }
        }

        private static string Buffs(CharacterBody body)
        {
            // Only the buffs the body holds, each with its stack count, such as "passive x3, Cloak
            // x1"; none held gives "none".
            string[] buffs = KnownBuffs().Where(buff => body.HasBuff(buff.Value)).Select(buff => buff.Key + " x" + body.GetBuffCount(buff.Value)).ToArray();
            return buffs.Length == 0 ? "none" : string.Join(", ", buffs);
        }

        private static string Number(float value)
        {
            // At most two decimals, trailing zeros dropped, invariant culture: 110 prints "110",
            // 12.5 prints "12.5" and 3.14159 prints "3.14".
            return value.ToString("0.##", CultureInfo.InvariantCulture);
        }
    }
}

using System.IO;
using System.Linq;
using Akali.Example;
using RoR2;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Akali.Tests
{
    /// <summary>
    /// One round on the stage: the plug-in is loaded once by the example's host, and each test
    /// starts from a cleared stage and plays the player's actions through it.
    /// </summary>
    public abstract class Round
    {
        protected readonly Host host = new Host(TextWriter.Null);

        protected Round()
        {
            host.Clear();
        }

        protected void Play(params string[] lines)
        {
            foreach (string line in lines)
            {
                host.Run(line);
            }
        }

        protected CharacterBody Akali => host.Player.GetComponent<CharacterBody>();

        protected HealthComponent Enemy(int index = 0)
        {
            return host.Enemies[index].GetComponent<HealthComponent>();
        }

        protected float Lost(int index = 0)
        {
            return Enemy(index).fullHealth - Enemy(index).health;
        }

        protected static T[] Live<T>() where T : Component
        {
            return Object.FindObjectsOfType<T>();
        }

        protected static GameObject[] Named(string name)
        {
            return Live<Transform>().Select(transform => transform.gameObject).Where(gameObject => gameObject.name.StartsWith(name)).ToArray();
        }
    }
}

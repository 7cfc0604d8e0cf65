// Stand-in for the game's LayerIndex: the physics layers the plug-in names.
using UnityEngine;

namespace RoR2
{
    public struct LayerIndex
    {
        public static readonly LayerIndex defaultLayer = new LayerIndex(0);
        public static readonly LayerIndex world = new LayerIndex(11);
        public static readonly LayerIndex entityPrecise = new LayerIndex(13);
        public static readonly LayerIndex fakeActor = new LayerIndex(14);
        public static readonly LayerIndex projectile = new LayerIndex(15);

        public readonly int intVal;

        private LayerIndex(int intVal)
        {
            this.intVal = intVal;
        }

        public LayerMask mask => 1 << intVal;
    }
}

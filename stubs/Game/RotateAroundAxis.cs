// Stand-in for Rewired's RotateAroundAxis effect component: its settings as data.
using UnityEngine;

namespace Rewired.ComponentControls.Effects
{
    public class RotateAroundAxis : MonoBehaviour
    {
        // Serialized backing fields so that the settings survive Instantiate.
        [field: SerializeField]
        public float fastRotationSpeed { get; set; }

        [field: SerializeField]
        public RotationAxis rotateAroundAxis { get; set; }

        [field: SerializeField]
        public Speed speed { get; set; }

        public enum RotationAxis
        {
            Z
        }

        public enum Speed
        {
            Fast
        }
    }
}

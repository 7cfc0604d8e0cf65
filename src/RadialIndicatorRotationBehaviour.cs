/*
 * Each frame, turns the object it sits on to face its target in the horizontal plane;
 * AkaliBehaviour uses this to point the ring at the character.
 */
using UnityEngine;

namespace Akali
{
    class RadialIndicatorRotationBehaviour : MonoBehaviour
    {
        public Transform target;
        
        private void Update()
        {
            if (target)
            {
                Vector3 direction = target.position - transform.position;
                direction.y = 0;
                Quaternion rotation = Quaternion.LookRotation(direction);
                // At 360 per second, the blend factor reaches 1 for any frame longer than about
                // 2.8 ms, so in practice the turn is immediate.
                transform.rotation = Quaternion.Slerp(transform.rotation, rotation, 360 * Time.deltaTime);
            }
        }
    }
}

// Stand-in for the game's InputBankTest: the aim, the move input and the four skill buttons.
using UnityEngine;

namespace RoR2
{
    public class InputBankTest : MonoBehaviour
    {
        public struct ButtonState
        {
            public bool down;
            public bool wasDown;

            public bool justPressed => down && !wasDown;

            // The host pushes each button's state once before every step.
            public void PushState(bool newState)
            {
                wasDown = down;
                down = newState;
            }
        }

        public ButtonState skill1;
        public ButtonState skill2;
        public ButtonState skill3;
        public ButtonState skill4;
        public Vector3 moveVector;

        private Vector3 aimDirectionValue;

        public Vector3 aimDirection
        {
            get { return aimDirectionValue != Vector3.zero ? aimDirectionValue : transform.forward; }
            set { aimDirectionValue = value.normalized; }
        }

        public Vector3 aimOrigin
        {
            get
            {
                CharacterBody body = GetComponent<CharacterBody>();
                return body && body.aimOriginTransform ? body.aimOriginTransform.position : transform.position;
            }
        }

        public Ray GetAimRay()
        {
            return new Ray(aimOrigin, aimDirection);
        }
    }
}

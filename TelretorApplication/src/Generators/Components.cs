/*
 * Base for track generators: holds an active flag and the position where the next piece goes.
 * State is true while that z is less than generator.distance ahead of the character, with the
 * character's z measured relative to the environment parent.
 */
using UnityEngine;

namespace Telretor.Application.Generators
{
    public class Components : MonoBehaviour
    {
        [Header("Component references")]
        public Controller controller;

        [Header("Component settings")]
        public bool active;
        public Vector3 position;

        public virtual void Reset()
        {
            position.x = 0;
            position.y = 0;
            position.z = 0;
        }

        public virtual void Create()
        {

        }

        public virtual bool State()
        {
            return active && position.z - (controller.character.transform.position.z - controller.environment.parent.transform.position.z) < controller.generator.distance;
        }

        public virtual Vector3 GetPosition()
        {
            return position;
        }
    }
}

/*
 * Base class for gameplay objects. It routes Unity collision and trigger messages, by the other
 * object's tag, to typed virtual hooks that subclasses override; tags it does not list are
 * ignored. Stay events are forwarded only for plate collisions and boost triggers. During the GAME
 * state, every element also removes itself, together with its child nodes, once it falls more than
 * 10 units behind the character on z. Subclasses can change the default colouring with the control
 * colour by overriding UpdateColor.
 */
using UnityEngine;

namespace Telretor.Application.Entities
{
    public class Element : Entity
    {
        float delta;
        
        protected override void OnCreate()
        {
            base.OnCreate();

        }
        
        protected override void OnDestroy()
        {
            base.OnDestroy();
        }

        /// <summary>
        /// Both visibility callbacks are left empty here, so becoming visible or invisible has no
        /// effect for any element.
        /// </summary>
        protected override void OnBecameInvisible() { }
        protected override void OnBecameVisible() { }
        
        protected virtual void OnCollisionEnter(Collision collision)
        {
            // Each hook receives the component fetched from the other object, so an object with a
            // listed tag but no matching component passes null to its hook.
            switch (collision.gameObject.tag)
            {
                case "CHARACTER": OnCollisionEnterWithCharacter(collision, collision.gameObject.GetComponent<Character>()); break;
                case "PLATE": OnCollisionEnterWithPlate(collision, collision.gameObject.GetComponent<Plate>()); break;
                case "TRAMPOLINE": OnCollisionEnterWithTrampoline(collision, collision.gameObject.GetComponent<Trampoline>()); break;
            }
        }

        protected virtual void OnCollisionExit(Collision collision)
        {
            switch (collision.gameObject.tag)
            {
                case "CHARACTER": OnCollisionExitWithCharacter(collision, collision.gameObject.GetComponent<Character>()); break;
                case "PLATE": OnCollisionExitWithPlate(collision, collision.gameObject.GetComponent<Plate>()); break;
                case "TRAMPOLINE": OnCollisionExitWithTrampoline(collision, collision.gameObject.GetComponent<Trampoline>()); break;
            }
        }

        protected virtual void OnCollisionStay(Collision collision)
        {
            switch (collision.gameObject.tag)
            {
                // Collision stay is forwarded only for plates, so overriding stay hooks for other
                // tags has no effect.
                case "PLATE": OnCollisionStayWithPlate(collision, collision.gameObject.GetComponent<Plate>()); break;
            }
        }
        
        protected virtual void OnTriggerEnter(Collider collider)
        {
            switch (collider.gameObject.tag)
            {
                case "PLATE": OnTriggerEnterWithPlate(collider, collider.gameObject.GetComponent<Plate>()); break;
                case "TRAMPOLINE":  OnTriggerEnterWithTrampoline(collider, collider.gameObject.GetComponent<Trampoline>()); break;
                case "BOOST":  OnTriggerEnterWithBoost(collider, collider.gameObject.GetComponent<Boost>()); break;
                case "COIN":  OnTriggerEnterWithCoin(collider, collider.gameObject.GetComponent<Coin>()); break;
            }
        }

        protected virtual void OnTriggerExit(Collider collider)
        {
            switch (collider.gameObject.tag)
            {
                case "PLATE": OnTriggerExitWithPlate(collider, collider.gameObject.GetComponent<Plate>()); break;
                case "TRAMPOLINE":  OnTriggerExitWithTrampoline(collider, collider.gameObject.GetComponent<Trampoline>()); break;
                case "BOOST": OnTriggerExitWithBoost(collider, collider.gameObject.GetComponent<Boost>()); break;
                case "COIN": OnTriggerExitWithCoin(collider, collider.gameObject.GetComponent<Coin>()); break;
            }
        }
        
        protected virtual void OnTriggerStay(Collider collider)
        {
            switch (collider.gameObject.tag)
            {
                // Trigger stay is forwarded only for boosts.
                case "BOOST": OnTriggerStayWithBoost(collider, collider.gameObject.GetComponent<Boost>()); break;
            }
        }

        protected virtual void OnTriggerStayWithBoost(Collider collider, Boost boost) {}
        protected virtual void OnTriggerEnterWithPlate(Collider collider, Plate plate) {}
        protected virtual void OnTriggerEnterWithTrampoline(Collider collider, Trampoline trampoline) {}
        protected virtual void OnTriggerEnterWithBoost(Collider collider, Boost boost) {}
        protected virtual void OnTriggerEnterWithCoin(Collider collider, Coin coin) {}
        protected virtual void OnTriggerExitWithPlate(Collider collider, Plate plate) {}
        protected virtual void OnTriggerExitWithTrampoline(Collider collider, Trampoline trampoline) {}
        protected virtual void OnTriggerExitWithBoost(Collider collider, Boost boost) {}
        protected virtual void OnTriggerExitWithCoin(Collider collider, Coin coin) {}
        protected virtual void OnCollisionStayWithPlate(Collision collision, Plate plate) {}
        protected virtual void OnCollisionEnterWithCharacter(Collision collision, Character character) {}
        protected virtual void OnCollisionEnterWithPlate(Collision collision, Plate plate) {}
        protected virtual void OnCollisionEnterWithTrampoline(Collision collision, Trampoline trampoline) {}
        protected virtual void OnCollisionExitWithCharacter(Collision collision, Character character) {}
        protected virtual void OnCollisionExitWithPlate(Collision collision, Plate plate) {}
        protected virtual void OnCollisionExitWithTrampoline(Collision collision, Trampoline trampoline) {}

        protected virtual void UpdateColor()
        {
            // By default, an element takes the colour of the controller's control node.
            Node_Color.SetColor(this, Node_Color.GetColor(controller.control));
        }
        
        protected override void Update()
        {
            base.Update();

            switch (controller.state)
            {
                case Controller.State.GAME:
                    // Removal happens only during the GAME state. For example, with the character
                    // at z = 25, an element at z = 14 lies below 15 and is removed, while one at z
                    // = 15 is kept.
                    if (transform.position.z < controller.character.transform.position.z - 10)
                    {
                        // Child nodes are destroyed one at a time before the element itself, and
                        // children without a Node component are skipped.
                        foreach (Transform child in transform)
                        {
                            var node = child.GetComponent<Node>();
                            if (node != null)
                            {
                                node.Destroy();
                            }
                        }
                        Destroy();
                    }
                    break;
            }

            return;
        }
    }
}

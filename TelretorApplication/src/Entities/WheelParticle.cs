/*
 * An Entity that shows one sprite from its list, picked at random each time SetSprite is called.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Telretor.Application.Entities
{
    public class WheelParticle : Entity
    {
        [Header("WheelParticle sprites")]
        public List<Sprite> sprites;

        protected override void OnCreate()
        {
            base.OnCreate();
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
        }

        public virtual void SetSprite()
        {
            // The choice is made fresh on every call, so the same particle can change sprite.
            Node_Misc.SetSprite(this, sprites.Random());
        }
    }
}

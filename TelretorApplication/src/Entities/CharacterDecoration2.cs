/*
 * An Element with no extra behaviour, whose empty UpdateColor keeps Element's control-colour tint
 * from being applied.
 */
using UnityEngine;

namespace Telretor.Application.Entities
{
    public class CharacterDecoration2 : Element
    {
        protected override void OnCreate()
        {
            base.OnCreate();
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
        }

        protected override void UpdateColor()
        {
        }
    }
}

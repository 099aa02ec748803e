/*
 * An Element that only holds a node reference, and whose empty UpdateColor keeps it out of
 * Element's control-colour tinting.
 */
using UnityEngine;

namespace Telretor.Application.Entities
{
    public class CharacterDecoration3 : Element
    {
        [Header("CharacterDecoration3 references")]
        public Node element;

        protected override void OnCreate()
        {
            base.OnCreate();
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
        }

        protected override void UpdateColor() { }
    }
}

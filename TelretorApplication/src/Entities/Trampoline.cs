/*
 * An Element that holds a node reference; Element's "TRAMPOLINE" tag routing sends its contacts to
 * the trampoline hooks.
 */
using UnityEngine;

namespace Telretor.Application.Entities
{
    public class Trampoline : Element
    {
        [Header("Trampoline references")]
        public Node element;

        protected override void OnCreate()
        {
            base.OnCreate();
            
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
        }
    }
}

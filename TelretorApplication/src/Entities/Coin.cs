/*
 * A collectible that bobs and spins from the moment it is created; Character picks it up through
 * Element's "COIN" trigger dispatch.
 */
using System;
using UnityEngine;
using DG.Tweening;

namespace Telretor.Application.Entities
{
    
    public class Coin :  Element
    {
        [Header("Audio sources references")]
        public AudioSources audioSources;

        /// <summary>
        /// Marked Serializable so this group of audio sources can be set in the Inspector.
        /// </summary>
        [Serializable]
        public struct AudioSources
        {
            public AudioSource coin;
        }
        
        protected override void OnCreate()
        {
            base.OnCreate();

            // The coin rises 0.4 units and falls 0.4 units, each move taking 0.5 s, and this
            // repeats for as long as the coin lives.
            Spawn(
                Sequence(
                    Tweener_Move.MoveBy(this, 0.5, 0, 0.4, 0).SetEase(Ease.InOutSine),
                    Tweener_Move.MoveBy(this, 0.5, 0, -0.4, 0).SetEase(Ease.InOutSine),
                    Tweener_Misc.Loops(this)
                )
            );
            
            // An incremental loop keeps adding 10 degrees every 0.1 s, so the coin turns steadily
            // at 100 degrees per second.
            Sequence(
                Tweener_Rotate.RotateBy(this, 0.1, 0, 10, 0),
                Tweener_Misc.Loops(this, LoopType.Incremental)
            );
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
        }

        protected override void UpdateColor() { }
    }
}

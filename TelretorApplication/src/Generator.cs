using Telretor.Application.Entities;
using UnityEngine;

namespace Telretor.Application
{
    /// <summary>
    /// Lays the track: while the menu, prepare and game screens run, its plate component creates
    /// the next plate whenever the last one is less than distance ahead of the character.
    /// </summary>
    public class Generator : Entity
    {
        [Header("Generator settings")]
        public float distance;

        [Header("Generator references")]
        public Generator.Components components;

        public virtual void Reset()
        {
            components.plate.Reset();
        }

        public virtual void OnMenu() { }
        public virtual void OnGame() { }
        public virtual void OnFinish() { }
        public virtual void OnRevive() { }
        public virtual void OnStore() { }
        public virtual void OnRent() { }
        public virtual void OnMore() { }
        public virtual void OnWheel() { }
        public virtual void OnCapture() { }
        public virtual void OnPromotion() { }

        public virtual void UpdateMenu() { components.plate.Create(); }
        public virtual void UpdatePrepare() { components.plate.Create(); }
        public virtual void UpdateGame() { components.plate.Create(); }
        public virtual void UpdateFinish() { }
        public virtual void UpdateRevive() { }
        public virtual void UpdateStore() { }
        public virtual void UpdateRent() { }
        public virtual void UpdateMore() { }
        public virtual void UpdateWheel() { }
        public virtual void UpdateCapture() { }
        public virtual void UpdatePromotion() { }

        [System.Serializable]
        public struct Components
        {
            public Generators.Plate plate;
        }
    }
}

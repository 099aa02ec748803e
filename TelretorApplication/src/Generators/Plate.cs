/*
 * Lays out the track one plate at a time. Each Create call, while State() holds, numbers the next
 * plate, takes a position record from the songs controller, then colours, colliders and places a
 * pooled plate element. It then shifts the cursor x sideways and advances z by the songs distance.
 * Late in each numberPlate cycle, plates may be resized or set moving, and track plates may get
 * colour, coin or point decorations added in delayed callbacks. animationCounter and
 * animationIndexCounter persist between calls to space out the moving plates.
 */
using UnityEngine;

using Telretor;
using Telretor.Application.Entities;

using DG.Tweening;
using System;

namespace Telretor.Application.Generators
{
    public class Plate : Components
    {
        [Header("Component settings")]
        public Settings settings;

        protected int index;

        protected bool decorations;

        public Color plateColor;

        int animationCounter;
        int animationIndexCounter;

        /// <summary>
        /// Resets the songs controller once, when this component starts.
        /// </summary>
        protected void Start()
        {
            controller.controllers.songs.Reset();
        }

        public override void Reset()
        {
            base.Reset();

            // Rewinds the cursor: index 0, so the next plate is number 1, and y -0.5.
            index = 0;

            position.x = 0;
            position.y = -0.5f;
            position.z = 0;
        }

        public override void Create()
        {
            base.Create();

            if (State())
            {
                // Numbering starts at 1 after Reset, which the first-plate collider rule below
                // depends on.
                index++;

                // animate covers the top 35% of each cycle of numberPlate indexes. For example,
                // with numberPlate 100, index % 100 values of 66 to 99 animate, while 65 does not
                // because 65 > 65.0 is false.
                var animate = index % controller.controllers.songs.numberPlate > controller.controllers.songs.numberPlate * 0.65;

                bool moving = false;

                if (animate)
                {
                    // A zero target, as at start-up, is rolled before counting begins.
                    if (animationIndexCounter == 0)
                    {
                        animationIndexCounter = Math.Random(2, 4);
                    }

                    animationCounter++;

                    // moving is set once animationCounter passes the rolled target; both are then
                    // re-rolled for the next moving plate.
                    if (animationCounter > animationIndexCounter)
                    {
                        moving = true;

                        animationCounter = 0;
                        animationIndexCounter = Math.Random(2, 4);
                    }
                }

                if (settings.plate.active)
                {
                    Entities.Plate element = (Entities.Plate)controller.elements.plate.Create();

                    // The songs controller supplies the position record, and its type (TRACK,
                    // END_GAME) decides the rules below. The cursor position and index are written
                    // into it.
                    PlatePosition plate = controller.controllers.songs.CreatePlatePosition();
                    plate.position = position;
                    plate.index = index;

                    element.shape.SetColor(plateColor);
                    element.tube.SetColor(plateColor);

                    element.position = plate;

                    // An END_GAME plate re-reads the store indexes, rolling any random ball or
                    // plate choice again, before switching its plane.
                    if(element.position.type == PlateType.END_GAME)
                    {
                        controller.environment.UpdateIndexes();

                        element.SwitchPlane();
                    }

                    // Only plate 1 of type TRACK gets no colliders; every other plate enables
                    // colliders with its index.
                    if (index == 1 && element.position.type == PlateType.TRACK)
                    {
                        element.DisableColliders();
                    }
                    else
                    {
                        element.EnableColliders(index);
                    }

                    // The top 25% of each cycle gets a random size from max(minSize, maxSize -
                    // loopCount - 1) to maxSize, or to maxSize - 1 once loopCount exceeds 1. For
                    // example, with minSize 2 and maxSize 5, loopCount 0 gives 4 to 5 and
                    // loopCount 2 gives 2 to 4.
                    if(index % controller.controllers.songs.numberPlate > controller.controllers.songs.numberPlate * 0.75)
                    {
                        float s = Math.Random(Math.Max(settings.plate.minSize, settings.plate.maxSize - controller.counter.values.loopCount - 1), controller.counter.values.loopCount > 1 ? settings.plate.maxSize - 1 : settings.plate.maxSize);

                        element.shape.SetScaleX(s);
                        element.shape.SetScaleZ(s);
                    }

                    // The plate goes at the current cursor; the sideways shift below only affects
                    // the next plate.
                    element.SetPosition(position.x, position.y, position.z);

                    // From plate 3 on, TRACK plates shift the cursor by side.x * f. The range of f
                    // widens once index passes a third, two thirds and 0.85 of numberPlate, with
                    // each later check replacing the earlier one.
                    if (index > 2 && element.position.type == PlateType.TRACK)
                    {
                        float f = Math.Random(0.2f, 0.5f);

                        if (index > controller.controllers.songs.numberPlate / 3)
                        {
                            f = Math.Random(0.2f, 0.6f);
                        }
                        if(index > controller.controllers.songs.numberPlate * 2 / 3)
                        {
                            f = Math.Random(0.3f, 0.7f);
                        }

                        if(index > controller.controllers.songs.numberPlate * 0.85f)
                        {
                            f = Math.Random(0.3f, 0.8f);
                        }

                        // side.x = min(4, size.x + (loopCount + 1) * 2). For example, size.x 1
                        // gives 3 at loopCount 0 and is capped at 4 from loopCount 1.
                        Vector3 side = new Vector3(Mathf.Min(4, settings.plate.size.x + (controller.counter.values.loopCount + 1) * 2), 0, 0);

                        int s = Math.Probably(50) ? -1 : 1;

                        // Near the left bound the cursor always steps right, and near the right
                        // bound it always steps left. Otherwise a coin flip picks the direction
                        // and Math.Range gets ±space.x as bounds. For example, with space.x 4 and
                        // a step of 1.5, x -3 is below -2.5, so x becomes -1.5.
                        if (position.x < -settings.plate.space.x + side.x * f)
                        {
                            position.x = position.x + side.x * f;
                        }
                        else if (position.x > settings.plate.space.x - side.x * f)
                        {
                            position.x = position.x - side.x * f;
                        }
                        else
                        {
                            position.x = Math.Range(position.x + side.x * f * s, -settings.plate.space.x, settings.plate.space.x);
                        }
                    }

                    element.SetIndex(index);
                    
                    // Marks a plate with a colour decoration; such a plate is neither set moving
                    // nor given a coin or point.
                    bool colored = false;

                    // Every 45th index on a TRACK plate gets a colour decoration after a 0.05
                    // delay. Its x is random within the plate width minus 1.5 at each side, then
                    // divided by size.x because it is parented to the plate.
                    if (index % 45 == 0 && element.position.type == PlateType.TRACK)
                    {
                        element.Sequence(Tweener_Delay.Delay(element, 0.05f), Tweener_Misc.Finish(element, () =>
                        {
                            Node decoration = controller.elements.color.Create();
                            decoration.SetParent(element);
                            decoration.SetPosition(Math.Random(-(settings.plate.size.x / 2) + 1.5f, (settings.plate.size.x / 2) - 1.5f) / settings.plate.size.x, 0.15f, 0);
                        }));

                        colored = true;
                    }

                    // A moving plate loops back and forth between the cursor x and x - w (s 0) or
                    // x + w (s 1), taking d each way with sine easing. Every target goes through
                    // Math.Range with m = space.x + min(5, loopCount); for example, space.x 4 and
                    // loopCount 2 give m 6.
                    if (moving && !colored && element.position.type == PlateType.TRACK)
                    {
                        int s = Math.Random(0, 1);

                        float d = Math.Random(1f, 1.5f);

                        int w = Math.Random(3, 4);

                        double m = settings.plate.space.x + Math.Min(5, controller.counter.values.loopCount);

                        switch (s)
                        {
                            case 0:
                                {
                                    element.SetPositionX(Math.Range(position.x, -m, m));
                                    element.Sequence(Tweener_Move.Move(element, d, Math.Range(position.x - w, -m, m), position.y, position.z).SetEase(Ease.InOutSine), Tweener_Move.Move(element, d, Math.Range(position.x, -m, m), position.y, position.z).SetEase(Ease.InOutSine), Tweener_Misc.Loops(element));
                                    break;
                                }
                            case 1:
                                {
                                    element.SetPositionX(Math.Range(position.x, -m, m));
                                    element.Sequence(Tweener_Move.Move(element, d, Math.Range(position.x + w, -m, m), position.y, position.z).SetEase(Ease.InOutSine), Tweener_Move.Move(element, d, Math.Range(position.x, -m, m), position.y, position.z).SetEase(Ease.InOutSine), Tweener_Misc.Loops(element));
                                    break;
                                }
                        }

                        moving = false;
                    }

                    // Past index 5, TRACK plates without a colour decoration, other than the songs
                    // controller's current position index, roll for a coin with Probably(20) and,
                    // failing that, for a point with Probably(30). Each is added after a 0.05
                    // delay.
                    if (index > 5 && !colored && element.position.type == PlateType.TRACK && index != controller.controllers.songs.currentPosition.index)
                    {
                        if (Math.Probably(20))
                        {
                            element.Sequence(Tweener_Delay.Delay(element, 0.05f), Tweener_Misc.Finish(element, () =>
                            {
                                Node decoration = controller.elements.coin.Create();
                                decoration.SetParent(element);
                                decoration.SetPosition(Math.Random(-(settings.plate.size.x / 2) + 1, (settings.plate.size.x / 2) - 1) / settings.plate.size.x, 0.5f, 0.5f);
                            }));
                            
                        }
                        else if (Math.Probably(30))
                        {
                            element.Sequence(Tweener_Delay.Delay(element, 0.05f), Tweener_Misc.Finish(element, () =>
                            {
                                Node decoration = controller.elements.point.Create();
                                decoration.SetParent(element);
                                decoration.SetPosition(Math.Random(-(settings.plate.size.x / 2) + 1.5f, (settings.plate.size.x / 2) - 1.5f) / settings.plate.size.x, 0.15f, 0);
                            }));
                        }
                    }

                    // Advances the cursor by the songs distance, so State() turns false once the
                    // cursor is generator.distance ahead and generation pauses until the character
                    // moves on.
                    position.z += controller.controllers.songs.distance;
                }
            }
        }

        [System.Serializable]
        public struct DecorationSettings
        {
            public bool active;

            public int minCount;
            public int maxCount;

            public int space1;
            public int space2;
        }

        /// <summary>
        /// minSize and maxSize bound the late-cycle resizing. size.x sets the sideways step and the
        /// spread of decorations, and space.x is the bound on the cursor x.
        /// </summary>
        [System.Serializable]
        public struct PlateSettings
        {
            public bool active;

            public float minSize;
            public float maxSize;

            public Vector3 size;
            public Vector3 space;
        }

        [System.Serializable]
        public struct Settings
        {
            public PlateSettings plate;
            public DecorationSettings decoration;
        }
    }
}

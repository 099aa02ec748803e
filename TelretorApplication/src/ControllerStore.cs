using Telretor.Application.Misc;
using System;
using System.Collections.Generic;

namespace Telretor.Application
{
    public class ControllerStore : Telretor.Application.Entities.Entity
    {
        protected ControllerStore.Structure structure;
        public ControllerStore() { }
        protected override void OnStart() { base.OnStart(); this.LoadData(); }
        public void LoadData()
        {
            // The local catalogue is loaded first so that balls and plates are always present, and
            // the song list built below then replaces its songs.currency array.
            structure = Json.Get<ControllerStore.Structure>("structure.store");
            var sl = Telretor.Platform.Firebase.Parameters.GetString("songconfig");
            SongList bs = null;
            // A remote song config of 100 characters or fewer is treated as unusable, and the
            // bundled list is loaded in its place.
            if (sl.Length > 100)
            {
                bs = controller.controllers.songs.LoadSongFromText(sl);
            }
            else
            {
                bs = Json.Get<SongList>("structure.songs");
            }

            List<Item> si = new List<Item>();
            int cici = 0;
            // Each song's index is its position in the list, so reordering the source list changes
            // which index a saved selection points to.
            foreach (var li in bs.data)
            {
                Item i = new Item();
                i.index = cici++;
                i.type = Item.Type.SONG;
                i.price = li.Value;
                i.category = Item.Category.NONE;
                if (li.UnlockType == "CURRENCY")
                {
                    i.category = Item.Category.CURRENCY;
                }
                else if (li.UnlockType == "VIDEO")
                {
                    i.category = Item.Category.VIDEO;
                    i.video = li.Value;
                }

                // Only CURRENCY and VIDEO songs start LOCKED. Any other UnlockType stays in
                // category NONE.
                if (i.category != Item.Category.NONE) i.state = Item.State.LOCKED;
                // cici has already been incremented here, so a value of 1 marks the first song.
                // That song is forced to SELECTED even if it was just locked.
                if (cici == 1) i.state = Item.State.SELECTED;
                si.Add(i);
            }

            structure.songs.currency = si.ToArray();
            // Every item in every type is reset after the rebuild, and only then is the store
            // screen told to refresh its content.
            foreach (var t in this.GetTypes()) foreach (var c in t) foreach (var i in c) i.Reset();
            controller.screens.store.OnContent();
        }

        public virtual Item[][][] GetTypes()
        {
            return this.structure.GetTypes();
        }

        public virtual Item GetItemByIndex(Item.Type t, int i)
        {
            // Indexes only identify an item within its type. The first match in ball, plate, song
            // order wins, and null comes back when nothing matches.
            foreach (var tgs in this.GetTypes()) foreach (var tg in tgs) foreach (var item in tg) if (item.type == t && item.index == i) return item;
            return null;
        }

        public virtual int GetCurrencyItemsCount(Item.Type t, bool currency = false)
        {
            int c = 0;
            // For SONG every type is counted, not just songs. Only locked items with no action are
            // counted.
            foreach (var tgs in this.GetTypes()) foreach (var tg in tgs) foreach (var item in tg) if (t == Item.Type.SONG || item.type == t) if (item.action == Item.Action.NONE) if (item.state == Item.State.LOCKED)
                                switch (item.category)
                                {
                                    case Item.Category.CURRENCY:

                                        // When currency is true, only items the player can afford
                                        // now are counted. When it is false, every candidate is
                                        // counted.
                                        if (currency && controller.counter.values.currency >= item.price) c++;
                                        else if (!currency) c++;

                                        break;
                                    case Item.Category.MISSION:
                                        // A mission item counts once the current mission index is
                                        // past the item's mission number. With a current index of
                                        // 3, for example, items with missions 0 to 2 qualify.
                                        if (item.missions <= controller.controllers.mission.GetCurrentMissionIndex() - 1)
                                            if (currency && controller.counter.values.currency >= item.price) c++;
                                            else if (!currency) c++;
                                        break;
                                }
            return c;
        }

        public virtual int GetItemsCount()
        {
            int c = 0;
            foreach (var tgs in this.GetTypes()) foreach (var tg in tgs) foreach (var item in tg) c++;
            return c;
        }

        public virtual int GetItemsCount(Item.Type t)
        {
            int c = 0;
            foreach (var tgs in this.GetTypes()) foreach (var tg in tgs) foreach (var item in tg) if (item.type == t) c++;
            return c;
        }

        public virtual int GetItemsCount(Item.Type t, Item.Category c)
        {
            int co = 0;
            foreach (var tgs in this.GetTypes()) foreach (var tg in tgs) foreach (var item in tg) if (item.type == t) if (item.category == c) co++;
            return co;
        }

        public virtual int GetItemsCount(Item.Type t, Item.Category c, bool state)
        {
            int cu = 0;
            // A state of true counts owned items (NORMAL or SELECTED) in the category. A state of
            // false counts LOCKED ones.
            foreach (var tgs in this.GetTypes()) foreach (var tg in tgs) foreach (var item in tg) if (item.type == t) if (state)
                    {
                        if (item.category == c) switch (item.state)
                            {
                                case Item.State.NORMAL:
                                case Item.State.SELECTED:
                                    cu++;
                                    break;
                            }
                    }
                    else
                    {
                        if (item.category == c) if (item.state == Item.State.LOCKED)
                                cu++;
                    }

            return cu;
        }

        public virtual int GetCurrentIndex(Item.Type t)
        {
            foreach (var tgs in this.GetTypes()) foreach (var tg in tgs) foreach (var item in tg) if (item.type == t) if (item.state == Item.State.SELECTED) return item.index;
            // When nothing of the type is selected, the result is 0. That is the same value as a
            // real selection of item 0.
            return 0;
        }

        public virtual int GetRandomIndex(Item.Type type, bool state = false)
        {
            List<int> li = new List<int>(), la = new List<int>();
            foreach (var tgs in this.GetTypes()) foreach (var tg in tgs) foreach (var item in tg)
                        if (item.type == type)
                        {
                            // RANDOM-action items are excluded from both pools so that a random
                            // pick can never land on the random slot itself.
                            if (item.action == Item.Action.RANDOM) continue;
                            switch (item.state)
                            {
                                case Item.State.NORMAL: case Item.State.SELECTED:
                                    li.Add(item.index);
                                    break;
                                case Item.State.LOCKED:
                                    if (item.action == Item.Action.NONE)
                                        switch (item.category)
                                        {
                                            case Item.Category.CURRENCY: case Item.Category.FLAG:
                                                la.Add(item.index);
                                                break;
                                        }
                                    break;
                            }
                        }

            // The pick draws from owned items when state is true and from locked items when it is
            // false. The chosen list must not be empty, or the lookup throws.
            if (state) return li[Telretor.Math.Random(0, li.Count - 1)];
            else return la[Telretor.Math.Random(0, la.Count - 1)];
        }

        public virtual int GetRandomIndex(Item.Category category, bool state)
        {
            List<int> li = new List<int>(), la = new List<int>();
            // Index 0 is always seeded into the owned pool. It is picked even when no item of the
            // category is NORMAL, and it can also appear twice.
            li.Add(0);
            foreach (var tgs in this.GetTypes()) foreach (var tg in tgs) foreach (var item in tg) if (item.category == category) switch (item.state)
                        {
                            case Item.State.NORMAL:
                                li.Add(item.index);
                                break;
                            case Item.State.LOCKED:
                                la.Add(item.index);
                                break;
                        }
            if (state) return li[Telretor.Math.Random(0, li.Count - 1)];
            else return la[Telretor.Math.Random(0, la.Count - 1)];
        }

        [Serializable]
        public class Structure
        {
            public ControllerStore.Structure.Balls balls;
            public ControllerStore.Structure.Plates plates;
            public ControllerStore.Structure.Songs songs;
            public Structure() { }
            /// <summary>
            /// The order here is balls, plates, songs. The first-match lookups and the flat counts
            /// above depend on this order.
            /// </summary>
            public virtual Item[][][] GetTypes() { return new Item[][][] { this.balls.GetCategories(), this.plates.GetCategories(), this.songs.GetCategories() }; }

            [Serializable]
            public class Balls
            {
                public Item[] social;
                public Item[] currency;
                public Item[] flag;
                public Item[] video;
                public Item[] mission;
                public Balls() { }
                /// <summary>
                /// A null category array here would make the triple loops throw, so the JSON has to
                /// supply all five.
                /// </summary>
                public virtual Item[][] GetCategories() { return new Item[][] { this.social, this.currency, this.flag, this.video, this.mission }; }
            }

            [Serializable]
            public class Songs
            {
                public Item[] currency;
                public Songs() { }
                public virtual Item[][] GetCategories() { return new Item[][] { this.currency }; }
            }

            [Serializable]
            public class Plates
            {
                public Item[] currency;
                public Plates() { }
                public virtual Item[][] GetCategories() { return new Item[][] { this.currency }; }
            }
        }
    }
}

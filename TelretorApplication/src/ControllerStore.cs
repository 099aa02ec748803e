/*
 * Builds and queries the in-game store catalogue. LoadData reads the store layout from JSON and
 * rebuilds the song list from a remote config string, or from a JSON fallback. It then resets
 * every item and tells the store screen to refresh. All queries walk the same three-level array
 * from GetTypes: groups for balls, plates and songs, each holding category arrays of items, so
 * LoadData must have run before any query. Counts and random picks come from each item's type,
 * category, state and action; nothing is tallied separately.
 */
using Telretor.Application.Misc;
using System;
using System.Collections.Generic;

namespace Telretor.Application
{
    public class ControllerStore : Telretor.Application.Entities.Entity
    {
        /// <summary>
        /// Deserialized store layout; it stays null until LoadData runs, and every query reaches
        /// items through it.
        /// </summary>
        protected ControllerStore.Structure structure;
        public ControllerStore() { }
        /// <summary>
        /// Loads the catalogue as soon as the entity starts, after the base start logic has run.
        /// </summary>
        protected override void OnStart() { base.OnStart(); this.LoadData(); }
        public void LoadData()
        {
            structure = Json.Get<ControllerStore.Structure>("structure.store");
            // A remote config value longer than 100 characters is parsed as a song list in text
            // form; anything shorter falls back to the bundled JSON songs.
            var config = Telretor.Platform.Firebase.Parameters.GetString("songconfig");
            SongList songs = null;
            if (config.Length > 100)
            {
                songs = controller.controllers.songs.LoadSongFromText(config);
            }
            else
            {
                songs = Json.Get<SongList>("structure.songs");
            }

            List<Item> items = new List<Item>();
            int index = 0;
            // Each song becomes one SONG item whose index is its position in the list, starting at
            // 0. UnlockType CURRENCY or VIDEO locks it; any other value keeps category NONE and
            // leaves the state as created. For VIDEO songs, Value fills both price and video.
            foreach (var song in songs.data)
            {
                Item item = new Item();
                item.index = index++;
                item.type = Item.Type.SONG;
                item.price = song.Value;
                item.category = Item.Category.NONE;
                if (song.UnlockType == "CURRENCY")
                {
                    item.category = Item.Category.CURRENCY;
                }
                else if (song.UnlockType == "VIDEO")
                {
                    item.category = Item.Category.VIDEO;
                    item.video = song.Value;
                }

                if (item.category != Item.Category.NONE) item.state = Item.State.LOCKED;
                // index has already been incremented here, so a value of 1 marks the first song.
                // That song is forced to SELECTED even if it was just locked.
                if (index == 1) item.state = Item.State.SELECTED;
                items.Add(item);
            }

            // All song items go into the songs.currency slot whatever their category, replacing
            // the songs that came with the store JSON.
            structure.songs.currency = items.ToArray();
            // Reset runs only after the new song array is in place, so it covers the rebuilt songs
            // too; then the store screen is told its content changed.
            foreach (var t in this.GetTypes()) foreach (var c in t) foreach (var i in c) i.Reset();
            controller.screens.store.OnContent();
        }

        /// <summary>
        /// Returns groups in the order balls, plates, songs; each group is an array of category
        /// arrays, and each of those holds items.
        /// </summary>
        public virtual Item[][][] GetTypes()
        {
            return this.structure.GetTypes();
        }

        /// <summary>
        /// Returns the first item, in group order, whose type and index both match, or null when
        /// none does.
        /// </summary>
        public virtual Item GetItemByIndex(Item.Type t, int i)
        {
            foreach (var tgs in this.GetTypes()) foreach (var tg in tgs) foreach (var item in tg) if (item.type == t && item.index == i) return item;
            return null;
        }

        /// <summary>
        /// Counts locked items with no action, and only in the CURRENCY or MISSION category. With
        /// currency true an item counts only if the balance covers its price: with 50 coins and
        /// prices 40 and 60 the result is 1, or 2 with currency false. Passing SONG drops the type
        /// filter, so items of every type are counted.
        /// </summary>
        public virtual int GetCurrencyItemsCount(Item.Type t, bool currency = false)
        {
            int c = 0;
            foreach (var tgs in this.GetTypes()) foreach (var tg in tgs) foreach (var item in tg) if (t == Item.Type.SONG || item.type == t) if (item.action == Item.Action.NONE) if (item.state == Item.State.LOCKED)
                                switch (item.category)
                                {
                                    case Item.Category.CURRENCY:

                                        if (currency && controller.counter.values.currency >= item.price) c++;
                                        else if (!currency) c++;

                                        break;
                                    case Item.Category.MISSION:
                                        // missions <= current index - 1 keeps only missions
                                        // strictly before the current one: at current index 3,
                                        // missions 0 to 2 qualify.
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
            int count = 0;
            foreach (var tgs in this.GetTypes()) foreach (var tg in tgs) foreach (var item in tg) if (item.type == t) if (item.category == c) count++;
            return count;
        }

        /// <summary>
        /// state true counts owned items, NORMAL or SELECTED; state false counts LOCKED items.
        /// Items in any other state count in neither case.
        /// </summary>
        public virtual int GetItemsCount(Item.Type t, Item.Category c, bool state)
        {
            int count = 0;
            foreach (var tgs in this.GetTypes()) foreach (var tg in tgs) foreach (var item in tg) if (item.type == t) if (state)
                    {
                        if (item.category == c) switch (item.state)
                            {
                                case Item.State.NORMAL:
                                case Item.State.SELECTED:
                                    count++;
                                    break;
                            }
                    }
                    else
                    {
                        if (item.category == c) if (item.state == Item.State.LOCKED)
                                count++;
                    }

            return count;
        }

        /// <summary>
        /// Returns the index of the first SELECTED item of the type, and falls back to 0 when none
        /// is selected.
        /// </summary>
        public virtual int GetCurrentIndex(Item.Type t)
        {
            foreach (var tgs in this.GetTypes()) foreach (var tg in tgs) foreach (var item in tg) if (item.type == t) if (item.state == Item.State.SELECTED) return item.index;
            return 0;
        }

        /// <summary>
        /// Items with the RANDOM action are skipped. owned gathers NORMAL and SELECTED items;
        /// locked gathers only LOCKED items with no action in the CURRENCY or FLAG category, so
        /// other categories are never picked.
        /// </summary>
        public virtual int GetRandomIndex(Item.Type type, bool state = false)
        {
            List<int> owned = new List<int>(), locked = new List<int>();
            foreach (var tgs in this.GetTypes()) foreach (var tg in tgs) foreach (var item in tg)
                        if (item.type == type)
                        {
                            if (item.action == Item.Action.RANDOM) continue;
                            switch (item.state)
                            {
                                case Item.State.NORMAL: case Item.State.SELECTED:
                                    owned.Add(item.index);
                                    break;
                                case Item.State.LOCKED:
                                    if (item.action == Item.Action.NONE)
                                        switch (item.category)
                                        {
                                            case Item.Category.CURRENCY: case Item.Category.FLAG:
                                                locked.Add(item.index);
                                                break;
                                        }
                                    break;
                            }
                        }

            // The chosen list must not be empty, because indexing an empty list throws; callers
            // need at least one candidate of the requested kind.
            if (state) return owned[Telretor.Math.Random(0, owned.Count - 1)];
            else return locked[Telretor.Math.Random(0, locked.Count - 1)];
        }

        /// <summary>
        /// Matches on category across all types. owned is seeded with 0, so it is never empty and 0
        /// can always be returned; only NORMAL items join it, not SELECTED ones. locked has no
        /// seed, so asking for a locked pick when none exists throws.
        /// </summary>
        public virtual int GetRandomIndex(Item.Category category, bool state)
        {
            List<int> owned = new List<int>(), locked = new List<int>();
            owned.Add(0);
            foreach (var tgs in this.GetTypes()) foreach (var tg in tgs) foreach (var item in tg) if (item.category == category) switch (item.state)
                        {
                            case Item.State.NORMAL:
                                owned.Add(item.index);
                                break;
                            case Item.State.LOCKED:
                                locked.Add(item.index);
                                break;
                        }
            if (state) return owned[Telretor.Math.Random(0, owned.Count - 1)];
            else return locked[Telretor.Math.Random(0, locked.Count - 1)];
        }

        [Serializable]
        public class Structure
        {
            public ControllerStore.Structure.Balls balls;
            public ControllerStore.Structure.Plates plates;
            public ControllerStore.Structure.Songs songs;
            public Structure() { }
            /// <summary>
            /// Each group must be non-null; a null group makes its GetCategories call throw.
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
                /// Category arrays come back in a fixed order: social, currency, flag, video,
                /// mission.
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

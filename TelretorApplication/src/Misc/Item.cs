namespace Telretor.Application.Misc
{
    /// <summary>
    /// One entry of the store. The JSON catalogue gives the starting values; Reset puts back what
    /// the player has saved for the item since.
    /// </summary>
    [System.Serializable]
    public class Item
    {
        public enum Type { BALL, PLATE, SONG }
        public enum Category { NONE, SOCIAL, CURRENCY, FLAG, VIDEO, MISSION }
        public enum State { NORMAL, SELECTED, LOCKED }
        public enum Action { NONE, RANDOM }

        public int index;
        public Item.Type type;
        public int price;
        public Item.Category category;
        public int video;
        public Item.State state;
        public Item.Action action;
        public int missions;

        public virtual void Reset()
        {
            state = (Item.State) Storage.GetInt(GetKey("state"), (int) state);
            video = Storage.GetInt(GetKey("video"), video);
        }

        public virtual void Save()
        {
            Storage.SetInt(GetKey("state"), (int) state);
            Storage.SetInt(GetKey("video"), video);
        }

        protected virtual string GetKey(string name)
        {
            return "items." + type + "." + index + "." + name;
        }
    }
}

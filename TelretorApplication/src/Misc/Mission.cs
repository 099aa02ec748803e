namespace Telretor.Application.Misc
{
    /// <summary>
    /// One mission. Its kind follows from the index (score, coins, jumps in turn) and its goal
    /// grows every three missions. Progress counts within one visit of the menu.
    /// </summary>
    public class Mission
    {
        public enum State { NORMAL, COMPLETE }
        public enum Kind { SCORE, CURRENCY, JUMP }

        public int index;
        public Mission.State state;

        protected Controller controller;
        protected int progress;

        public Mission(Controller controller, int index)
        {
            this.controller = controller;
            this.index = index;
        }

        public virtual int GetIndex()
        {
            return index;
        }

        public virtual Mission.Kind GetKind()
        {
            return (Mission.Kind) ((index - 1) % 3);
        }

        /// <summary>
        /// Mission 1 asks for 10 points, 2 for 3 coins, 3 for 10 jumps; missions 4 to 6 ask twice
        /// that, and so on.
        /// </summary>
        public virtual int GetGoal()
        {
            int step = (index - 1) / 3 + 1;
            switch (GetKind())
            {
                case Kind.CURRENCY: return 3 * step;
                default: return 10 * step;
            }
        }

        public virtual string GetDescription()
        {
            switch (GetKind())
            {
                case Kind.SCORE: return "Score " + GetGoal() + " points";
                case Kind.CURRENCY: return "Collect " + GetGoal() + " coins";
                default: return "Jump " + GetGoal() + " times";
            }
        }

        public virtual void OnMenu() { progress = 0; }
        public virtual void OnGame() { }
        public virtual void OnFinish() { }
        public virtual void OnRevive() { }
        public virtual void OnStore() { }
        public virtual void OnRent() { }
        public virtual void OnMore() { }
        public virtual void OnWheel() { }
        public virtual void OnCapture() { }
        public virtual void OnPromotion() { }

        public virtual void OnScore(int value) { Add(Kind.SCORE, value); }
        public virtual void OnCurrency(int value) { Add(Kind.CURRENCY, value); }
        public virtual void OnJump(int value) { Add(Kind.JUMP, value); }
        /// <summary>
        /// No mission kind counts boosts.
        /// </summary>
        public virtual void OnBoost(int value) { }

        protected virtual void Add(Mission.Kind kind, int value)
        {
            if (state == State.COMPLETE || kind != GetKind()) return;

            progress += value;
            if (progress >= GetGoal())
            {
                state = State.COMPLETE;
                controller.environment.OnMissionComplete();
            }
        }
    }
}

/*
 * Keeps the player's current mission, forwards game events to it, and advances and stores mission
 * progress. OnStart rebuilds the mission from the stored index plus one and reads the stored skip
 * count. Counter events reach the mission only in GAME state, while screen events are forwarded in
 * any state. The mission is replaced when OnFinish finds it COMPLETE or when it is skipped, and
 * each replacement is saved to Storage at once.
 */
using Telretor.Application.Entities;
using Telretor.Application.Misc;

namespace Telretor.Application
{
	public class ControllerMissions : Entity
	{
		protected Mission mission;

		/// <summary>
		/// Number of skipped missions, subtracted from the index when counting completed missions.
		/// </summary>
		protected int skipped;

		public ControllerMissions()
		{
		}

		protected override void OnStart()
		{
			base.OnStart();
			this.skipped = Storage.GetInt("missions.skipped");
			// The stored value is one less than the mission to build, matching what Save writes.
			this.mission = new Mission(this.controller, Storage.GetInt("missions.index") + 1);
		}

		public virtual void OnMenu()
		{
			this.mission.OnMenu();
		}

		public virtual void OnGame()
		{
			this.mission.OnGame();
		}

		public virtual void OnFinish()
		{
			this.mission.OnFinish();
			// Only a COMPLETE mission advances; otherwise the same mission carries on into the
			// next run.
			if (this.mission.state != Mission.State.COMPLETE)
			{
				return;
			}
			this.NextMission();
		}

		public virtual void OnRevive()
		{
			this.mission.OnRevive();
		}

		public virtual void OnStore()
		{
			this.mission.OnStore();
		}

		public virtual void OnRent()
		{
			this.mission.OnRent();
		}

		public virtual void OnMore()
		{
			this.mission.OnMore();
		}

		public virtual void OnWheel()
		{
			this.mission.OnWheel();
		}

		public virtual void OnCapture()
		{
			this.mission.OnCapture();
		}

		public virtual void OnPromotion()
		{
			this.mission.OnPromotion();
		}

		public virtual void OnCurrency(int value = 1)
		{
			// Events outside GAME are ignored so they do not count toward the mission.
			if (this.controller.state != Controller.State.GAME)
			{
				return;
			}
			this.mission.OnCurrency(value);
		}

		public virtual void OnScore(int value = 1)
		{
			if (this.controller.state != Controller.State.GAME)
			{
				return;
			}
			this.mission.OnScore(value);
		}

		public virtual void OnJump(int value = 1)
		{
			if (this.controller.state != Controller.State.GAME)
			{
				return;
			}
			this.mission.OnJump(value);
		}

		public virtual void OnBoost(int value = 1)
		{
			if (this.controller.state != Controller.State.GAME)
			{
				return;
			}
			this.mission.OnBoost(value);
		}

		public virtual void NextMission()
		{
			// The next mission is built from the current mission's index field plus one, then
			// progress is saved.
			this.mission = new Mission(this.controller, this.mission.index + 1);
			this.Save();
		}

		public virtual void SkipMission()
		{
			// Counted before NextMission so that the saved skip count includes this skip.
			this.skipped++;
			this.NextMission();
		}

		protected virtual void Save()
		{
			// Stores the index minus one, which OnStart adds back; index 4 is saved as 3 and
			// rebuilt as 4.
			Storage.SetInt("missions.index", this.GetCurrentMissionIndex() - 1);
			Storage.SetInt("missions.skipped", this.skipped);
			Storage.Save();
		}

		public virtual Mission GetCurrentMission()
		{
			return this.mission;
		}

		public virtual int GetCurrentMissionIndex()
		{
			return this.mission.GetIndex();
		}

		public virtual string GetCurrentMissionDescription()
		{
			return this.mission.GetDescription();
		}

		public virtual int GetCompleteMissions()
		{
			// The completed count excludes skips and the current mission: index 5 with 1 skip
			// gives 3.
			return this.mission.GetIndex() - this.skipped - 1;
		}
	}
}

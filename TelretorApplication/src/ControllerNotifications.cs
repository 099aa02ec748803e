/*
 * Shows one notification popup at a time, chosen from four assigned in the inspector. Show first
 * hides the popup on screen, and only after that hide finishes does it pick the popup for the
 * requested type and show it.
 */
using Telretor.Application.Entities;
using Telretor.Application.Popups;
using System;
using UnityEngine;

namespace Telretor.Application
{
	public class ControllerNotifications : Entity
	{
		/// <summary>
		/// The popup shown last; Hide checks it before running its callback.
		/// </summary>
		protected Notification current;

		[Header("Notifications Controller references")]
		public Notification score;

		public Notification color;

		public Notification mission;

		public Notification endless;

		public ControllerNotifications()
		{
		}

		public virtual void Show(ControllerNotifications.Type type)
		{
			this.Hide(() => {
				switch (type)
				{
					case ControllerNotifications.Type.SCORE:
					{
						this.current = this.score;
						break;
					}
					case ControllerNotifications.Type.COLOR:
					{
						this.current = this.color;
						break;
					}
					case ControllerNotifications.Type.ENDLESS:
					{
						this.current = this.endless;
						break;
					}
					case ControllerNotifications.Type.MISSION:
					{
						this.current = this.mission;
						break;
					}
				}
				this.current.Show(null);
			});
		}

		public virtual void Hide(Action action)
		{
			// A popup counts as on screen while states.create is set; if it is not on screen, the
			// action runs immediately instead of after a hide.
			if (this.current != null && this.current.states.create)
			{
				this.current.Hide(() => action());
				return;
			}
			action();
		}

		public enum Type
		{
			NONE,
			SCORE,
			COLOR,
			MISSION,
			ENDLESS
		}
	}
}

/*
 * Turns horizontal pointer drags into smooth sideways movement of the character and a damped
 * follow of the camera rig. A press records an offset between the character's x and the pointer.
 * Each pointer move turns the pointer into a target x and splits the gap into equal per-update
 * steps. UpdateGame then walks the character toward that target and clamps both positions. The
 * fields bind, state, direction, destination and step are shared by these methods, so moves only
 * take effect after a press, and Reset or a finished walk ends the motion.
 */
using Telretor.Entities;
using Telretor.Platform.Firebase;
using Telretor.Platform.Tracker;
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Telretor.Application
{
	public class Control : Telretor.Application.Entities.Entity
	{
		/// <summary>
		/// Set by a press in PREPARE or GAME and cleared by Reset; pointer moves only retarget
		/// while it is true.
		/// </summary>
		protected bool bind;
		/// <summary>
		/// True while UpdateGame is still walking toward the last target.
		/// </summary>
		protected bool state;
		protected bool direction;

		protected Vector2 start;
		protected Vector2 finish;
		protected Vector2 current;

		protected float step;
		protected float position;
		/// <summary>
		/// Signed remaining gap, start.x minus target x; a negative value means the target lies to
		/// the right, and UpdateGame moves it toward zero by step on each call.
		/// </summary>
		protected float destination;

		[Header("Control settings")]
		public float scale;
		/// <summary>
		/// Number of UpdateGame calls a single move is spread over.
		/// </summary>
		public float factor;

		[Space]
		public float cameraPositionRange;
		public float cameraPositionFactor;

		[Space]
		public float elementPositionRange;

		public Control()
		{
		}

		protected override void OnStart()
		{
			// An event mask of 0 means no layer receives pointer events through either camera.
			controller.cameras.main.GetComponent<Camera>().eventMask = 0;
			controller.cameras.ui.GetComponent<Camera>().eventMask = 0;
		}

		protected override void OnCreate()
		{
			base.OnCreate();
		}

		protected override void OnDestroy()
		{
			base.OnDestroy();
		}

		public virtual void OnPointerDown()
		{
			Controller.State state = this.controller.state;
			if (state == Controller.State.PREPARE)
			{
				// From PREPARE, a press hides the prepare screen and switches to GAME once the
				// screen is hidden.
				this.controller.screens.prepare.Hide(() => this.controller.ChangeState(Controller.State.GAME, 0));
			}
			// The state is read again because the Hide callback may already have changed it; a
			// press binds only in PREPARE or GAME.
			state = this.controller.state;
			if (state != Controller.State.PREPARE && state != Controller.State.GAME)
			{
				return;
			}
			this.bind = true;
			// Stores the offset that maps the pointer to the character, so later moves are
			// relative to where the drag began. For example, with the character at x 1 and the
			// pointer at screen centre, the offset is 1.
			this.position = this.controller.character.transform.position.x - (this.controller.GetMousePosition().x - this.controller.GetWidth() / 2f) / this.scale;
		}

		public virtual void OnPointerUp()
		{
			this.Reset();
		}

		public virtual void OnPointerMove()
		{
			this.OnPointerUpdate();
		}

		public virtual void OnPointerUpdate()
		{
			if (this.controller.state != Controller.State.GAME)
			{
				return;
			}
			if (this.bind && this.controller.character.states.create)
			{
				this.state = true;
				// The target x is the stored offset plus the pointer's distance from screen centre
				// in world units, and the gap is split into factor equal steps. For example, with
				// the character at 0, a target of 2 and factor 4, destination is -2, direction is
				// true and step is 0.5.
				this.current.x = this.position + (this.controller.GetMousePosition().x - this.controller.GetWidth() / 2f) / this.scale;
				this.current.y = 0f;
				this.start = this.controller.character.transform.position;
				this.destination = this.start.x - this.current.x;
				this.direction = this.destination < 0f;
				this.step = Telretor.Application.Math.Abs(this.destination) / this.factor;
			}
		}

		public virtual void OnMenu()
		{
			this.Reset();
		}

		public virtual void OnGame()
		{
		}

		public virtual void OnFinish()
		{
			this.Reset();
		}

		public virtual void OnRevive()
		{
		}

		public virtual void OnStore()
		{
		}

		public virtual void OnRent()
		{
		}

		public virtual void OnMore()
		{
		}

		public virtual void OnWheel()
		{
		}

		public virtual void OnCapture()
		{
		}

		public virtual void OnPromotion()
		{
		}

		public virtual void OnLose()
		{
			this.Reset();
		}

		public virtual void Reset()
		{
			// With step and destination at 0, the next UpdateGame moves by 0, finds destination
			// already at 0 and clears state, so motion stops on that frame.
			this.bind = false;
			this.destination = 0f;
			this.step = 0f;
		}

		public virtual void UpdateMenu()
		{
		}

		public virtual void UpdatePrepare()
		{
		}

		public virtual void UpdateGame()
		{
			// x is read from the transform, moved one step toward the target, and the walk ends
			// once destination crosses zero. In the earlier example, four calls move x from 0 to
			// 2.
			if (this.controller.character.states.create)
			{
				float x = this.controller.character.transform.position.x;
				if (this.state)
				{
					if (this.direction)
					{
						this.destination += this.step;
						x += this.step;
						if (this.destination >= 0f)
						{
							this.state = false;
							this.start = this.current;
						}
					}
					else
					{
						this.destination -= this.step;
						x -= this.step;
						if (this.destination <= 0f)
						{
							this.state = false;
							this.start = this.current;
						}
					}
				}
				Node_Position.SetPosition(this.controller.character, Telretor.Application.Math.Range(x, -this.elementPositionRange, this.elementPositionRange), Node_Position.GetPositionY(this.controller.character), Node_Position.GetPositionZ(this.controller.character));
				// The camera follows the clamped and scaled x but takes its y and z from the
				// character.
				Node_Position.SetPosition(this.controller.cameras.parent, Telretor.Application.Math.Range(Telretor.Application.Math.Range(x, -this.cameraPositionRange, this.cameraPositionRange) * this.cameraPositionFactor, -this.cameraPositionRange, this.cameraPositionRange), Node_Position.GetPositionY(this.controller.character), Node_Position.GetPositionZ(this.controller.character));
			}
		}

		public virtual void UpdateFinish()
		{
		}

		public virtual void UpdateRevive()
		{
		}

		public virtual void UpdateStore()
		{
		}

		public virtual void UpdateRent()
		{
		}

		public virtual void UpdateMore()
		{
		}

		public virtual void UpdateWheel()
		{
		}

		public virtual void UpdateCapture()
		{
		}

		public virtual void UpdatePromotion()
		{
		}
	}
}

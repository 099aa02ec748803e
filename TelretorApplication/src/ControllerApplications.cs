/*
 * Holds a list of applications, each with an id, a name and a bundle, read from the JSON entry
 * "structure.applications" when the entity starts, and returns one of them picked at random.
 */
using Telretor.Application.Entities;
using System;

namespace Telretor.Application
{
	public class ControllerApplications : Entity
	{
		protected ControllerApplications.Structure structure;

		public ControllerApplications()
		{
		}

		protected override void OnStart()
		{
			base.OnStart();
			this.structure = Json.Get<ControllerApplications.Structure>("structure.applications");
		}

		public virtual ControllerApplications.Structure.Application GetApplication()
		{
			// Relies on OnStart having filled structure; the index is drawn by Math.Random between
			// 0 and the last index.
			return this.structure.applications[Telretor.Application.Math.Random(0, this.structure.applications.Length - 1)];
		}

		[Serializable]
		public class Structure
		{
			public ControllerApplications.Structure.Application[] applications;

			public Structure()
			{
			}

			[Serializable]
			public class Application
			{
				public string id;

				public string name;

				public string bundle;

				public Application()
				{
				}
			}
		}
	}
}

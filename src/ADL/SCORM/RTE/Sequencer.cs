using System;
using System.Collections.Generic;

namespace ADL.SCORM.RTE
{
	/// <summary>
	/// Sequences the default organization of a course: it answers navigation requests by the
	/// control modes of the clusters, has the host deliver the leaf it picks, and writes each
	/// request and its outcome to the sequencing log.
	/// </summary>
	internal class Sequencer
	{
		private static ControlMode pDefaultControlMode = new ControlMode(null);
		private Organization pRoot;
		private List<Activity> pLeaves = new List<Activity>();
		private SequencingMessageCollection pMessages;
		private Action<Activity> pDeliver;
		private Action pEndAttempt;
		private Activity pCurrentActivity;

		//********************************************************************************
		// Function: Sequencer
		//
		// Inputs: 
		//	root, the organization to sequence
		//	messages, the sequencing log
		//	deliver, ends the attempt under way and delivers the given leaf
		//	endAttempt, ends the attempt under way
		//********************************************************************************
		public Sequencer(Organization root, SequencingMessageCollection messages, Action<Activity> deliver, Action endAttempt)
		{
			this.pRoot = root;
			this.pMessages = messages;
			this.pDeliver = deliver;
			this.pEndAttempt = endAttempt;
			this.AddLeaves(root);
		}

		public Activity CurrentActivity
		{
			get
			{
				return this.pCurrentActivity;
			}
		}

		public bool AtCourseEnd
		{
			get
			{
				return this.pCurrentActivity != null && this.pCurrentActivity == this.pLeaves[this.pLeaves.Count - 1];
			}
		}

		/// <summary>
		/// Flows from the root to its first leaf; each step needs the parent's Flow.
		/// </summary>
		public void Start()
		{
			Activity activity = this.pRoot;
			while (activity.Children.Count > 0)
			{
				if (!ModeOf(activity).Flow)
				{
					this.Log("Start: nothing delivered, flow is disabled in '" + activity.Title + "'; the learner chooses.");
					return;
				}

				activity = activity.Children[0];
			}

			this.Deliver("Start", activity);
		}

		public void Continue()
		{
			if (this.AtCourseEnd)
			{
				this.pEndAttempt();
				this.Log("Continue: end of course.");
				return;
			}

			this.Flow("Continue", 1);
		}

		public void Previous()
		{
			this.Flow("Previous", -1);
		}

		public void Choice(string identifier)
		{
			string reason = this.CheckChoice(identifier);
			if (reason != null)
			{
				this.Log("Choice '" + identifier + "': not allowed, " + reason + ".");
				return;
			}

			this.Deliver("Choice", this.FindLeaf(identifier));
		}

		public void ExitAll()
		{
			this.pEndAttempt();
			this.Log("Exit all: the course is closed.");
		}

		public bool IsContinueAllowed()
		{
			return this.CheckFlow(1) == null;
		}

		public bool IsPreviousAllowed()
		{
			return this.CheckFlow(-1) == null;
		}

		/// <summary>
		/// Whether choice is allowed in the clusters around the current activity (the root
		/// while there is none).
		/// </summary>
		public bool IsChoiceAllowed()
		{
			Activity activity = this.pCurrentActivity == null ? this.pRoot : this.pCurrentActivity.Parent;
			return CheckAncestorsChoice(activity) == null;
		}

		public bool IsChoiceAllowed(string identifier)
		{
			return this.CheckChoice(identifier) == null;
		}

		private void Flow(string request, int direction)
		{
			string reason = this.CheckFlow(direction);
			if (reason != null)
			{
				this.Log(request + ": not allowed, " + reason + ".");
				return;
			}

			this.Deliver(request, this.pLeaves[this.pLeaves.IndexOf(this.pCurrentActivity) + direction]);
		}

		//********************************************************************************
		// Function: CheckFlow
		//
		// Purpose: 
		//	Checks a move to the next (direction 1) or previous (-1) leaf in preorder. Every
		// cluster left or entered on the way, up to and with the one both leaves share, must
		// allow flow and, going back, must not be forward only.
		//
		// Outputs: the reason the move is not allowed, or null
		//********************************************************************************
		private string CheckFlow(int direction)
		{
			if (this.pCurrentActivity == null)
			{
				return "no activity is current";
			}

			int index = this.pLeaves.IndexOf(this.pCurrentActivity) + direction;
			if (index < 0 || index >= this.pLeaves.Count)
			{
				return "there is no " + (direction > 0 ? "next" : "previous") + " activity";
			}

			Activity target = this.pLeaves[index];
			List<Activity> clusters = new List<Activity>();
			for (Activity cluster = this.pCurrentActivity.Parent; ; cluster = cluster.Parent)
			{
				clusters.Add(cluster);
				if (IsAncestorOf(cluster, target))
				{
					break;
				}
			}

			for (Activity cluster = target.Parent; !clusters.Contains(cluster); cluster = cluster.Parent)
			{
				clusters.Add(cluster);
			}

			foreach (Activity cluster in clusters)
			{
				ControlMode mode = ModeOf(cluster);
				if (!mode.Flow)
				{
					return "flow is disabled in '" + cluster.Title + "'";
				}

				if (direction < 0 && mode.ForwardOnly)
				{
					return "'" + cluster.Title + "' is forward only";
				}
			}

			return null;
		}

		private string CheckChoice(string identifier)
		{
			Activity target = this.FindLeaf(identifier);
			if (target == null)
			{
				return "it is not a leaf activity of the organization";
			}

			return CheckAncestorsChoice(target.Parent);
		}

		private static string CheckAncestorsChoice(Activity cluster)
		{
			for (; cluster != null; cluster = cluster.Parent)
			{
				if (!ModeOf(cluster).Choice)
				{
					return "choice is disabled in '" + cluster.Title + "'";
				}
			}

			return null;
		}

		private Activity FindLeaf(string identifier)
		{
			return this.pLeaves.Find(delegate(Activity leaf) { return leaf.Identifier == identifier; });
		}

		private void Deliver(string request, Activity activity)
		{
			this.pDeliver(activity);
			this.pCurrentActivity = activity;
			this.Log(request + ": delivered '" + activity.Title + "' (" + activity.Identifier + ").");
		}

		private void Log(string text)
		{
			this.pMessages.Add(new SequencingMessage(text));
		}

		private void AddLeaves(Activity activity)
		{
			if (activity.Children.Count == 0 && activity is Item)
			{
				this.pLeaves.Add(activity);
			}

			foreach (Activity child in activity.Children)
			{
				this.AddLeaves(child);
			}
		}

		private static bool IsAncestorOf(Activity ancestor, Activity activity)
		{
			for (Activity parent = activity.Parent; parent != null; parent = parent.Parent)
			{
				if (parent == ancestor)
				{
					return true;
				}
			}

			return false;
		}

		private static ControlMode ModeOf(Activity activity)
		{
			if (activity.Sequencing == null || activity.Sequencing.ControlMode == null)
			{
				return pDefaultControlMode;
			}

			return activity.Sequencing.ControlMode;
		}
	}
}

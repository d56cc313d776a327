/*
 * Grants quest rewards from game services. When a completed quest has a completed but unclaimed
 * milestone, it claims the milestone and treats the reward bytes as packed 4-byte increments.
 * There is one increment per configured reward, read in list order: all of recompenseA, then all
 * of recompenseB. Each increment is added to its preference field, and onReward is raised with the
 * list.
 */
using UnityEngine;
using Q = AndroidPlugin.GameServices.Quests.Quest;
using Milestone = AndroidPlugin.GameServices.Quests.Milestone;

public class Quest : MonoBehaviour
{

	[Header("UNE FOIS EN PRODUCTION, ne rien enlever, modifier ou déplacer, l'ordre est important")]
	public System.Collections.Generic.List<A> recompenseA;
	public System.Collections.Generic.List<B> recompenseB;

	[System.Serializable]
	public abstract class incrementable
	{
		public int increment;
		public abstract void apply ();
	}

	[System.Serializable]
	public class A : incrementable
	{
		public ScriptFieldPlayerPreference pref;
		public override void apply ()
		{
			pref.f.val = pref.f.val + increment;
		}
	}
	
	[System.Serializable]
	public class B : incrementable
	{
		public ScriptFieldPlayerPreferenceTransaction pref;
		public override void apply ()
		{
			pref.f.val = pref.f.val + increment;
		}
	}

	public event System.Action<Q, System.Collections.Generic.List<Quest.incrementable>> onReward = (AndroidPlugin.GameServices.Quests.Quest q, System.Collections.Generic.List<Quest.incrementable> l) => {};

	/// <summary>
	/// Builds a new list on each read. Its order (A entries, then B entries) defines the byte
	/// layout used by data.
	/// </summary>
	System.Collections.Generic.List<incrementable> recompenses
	{
		get
		{
			System.Collections.Generic.List<incrementable> res = new System.Collections.Generic.List<incrementable> ();
			foreach (A a in recompenseA)
				res.Add (a);
			foreach (B b in recompenseB)
				res.Add (b);
			return res;
		}
	}

	public byte[] data
	{
		get
		{
			// Four bytes per reward in BitConverter's native byte order. For example, 2 A entries
			// and 1 B entry give 12 bytes: the A values at offsets 0 and 4, the B value at 8.
			byte[] res = new byte[(recompenseA.Count + recompenseB.Count) * 4];
			int i = 0;
			foreach (incrementable o in recompenses)
			{
				byte[] incrementBytes = System.BitConverter.GetBytes (o.increment);
				foreach (byte b in incrementBytes)
					res [i++] = b;
			}
			return res;
		}
		// Assigning data is what grants the reward. Each increment is overwritten and applied
		// immediately, so if the array runs short, ToInt32 throws after the earlier rewards are
		// already applied.
		set
		{
			int i = 0;
			foreach (incrementable o in recompenses)
			{
				o.increment = System.BitConverter.ToInt32 (value, i);
				o.apply ();
				i += 4;
			}
		}
	}

	void Start ()
	{
		// On Amazon no subscription is made. Unsubscribing in OnDestroy is still harmless because
		// removing an absent handler does nothing.
		if (AndroidPlugin.Core.IsAmazon ())
			return;
		CollectionEventManager.eventGameServices_onQuestCompleted += completed;
	}

	void OnDestroy ()
	{
		CollectionEventManager.eventGameServices_onQuestCompleted -= completed;
	}

	void completed (Q quest)
	{
		// The milestone is claimed before the reward is applied, and onReward receives the same
		// reward objects with their increments just read from the milestone.
		if (quest.state == Q.State.STATE_COMPLETED && quest.currentMilestone.state == Milestone.State.STATE_COMPLETED_NOT_CLAIMED)
		{
			AndroidPlugin.GameServices.Quests.claim (quest.id, quest.currentMilestone.milestoneId);
			data = quest.currentMilestone.reward;
			onReward (quest, recompenses);
		}
	}
}

/*
 * Reports increases in player-preference values as game-services events, but only after the
 * current server event values have been loaded. In Start, each tracker subscribes to its
 * preference's onchange and reports the current value. Every change bumps the shared changed
 * counter and replaces that tracker's pending action. onSyncEvents matches loaded events to
 * trackers and sets each tracker's baseline. LateUpdate runs pending actions on the first frame
 * with no new change, so a burst of changes is sent once, as the difference from the baseline.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Event = AndroidPlugin.GameServices.Events.Event;


public class QuestEvents : MonoBehaviour
{
   

    public List<Props> propertiesSimple;
    public List<PropsMoney> propertiesTransaction;
    public List<PropsArray> propertiesArray; 

    /// <summary>
    /// Yields simple, then array, then transaction trackers; the Start, sync and apply loops all go
    /// through it in this order.
    /// </summary>
    public IEnumerable<PropRoot> properties
    {
        get
        {
            foreach (var l in propertiesSimple)
                yield return l;

            foreach (var l in propertiesArray)
                yield return l;

            foreach (var l in propertiesTransaction)
                yield return l;
        }
    }

    [Serializable]
    public class Props : PropRoot
    {
        public ScriptFieldPlayerPreference pref;

        /// <summary>
        /// Subscribes first, then reports the current value once, so a pending action exists before
        /// any change arrives.
        /// </summary>
        public override void Start(QuestEvents q)
        {
            this.q = q;
            pref.f.onchange += changed;
            changed(pref.f.val);
        }

        public override string name()
        {
            return pref.field;
        }
    }

    [Serializable]
    public class PropsMoney : PropRoot
    {
        public ScriptFieldPlayerPreferenceTransaction pref;

        [Header("on track soit ses dépenses, soit le cumul des gains d'argent")] public bool depense;

        public override void Start(QuestEvents q)
        {
            this.q = q;
            pref.f.onchange += changed_;
            changed_(pref.f.val);
        }

        public override string name()
        {
            return pref.field;
        }

        /// <summary>
        /// With depense set, the tracked amount is spent alone; otherwise it is spent plus the
        /// passed value, e.g. spent 40 and val 60 report 100.
        /// </summary>
        void changed_(int val)
        {
            var v = depense ? pref.f.spent : pref.f.spent + val;
            changed(v);
        }
    }

    [Serializable]
    public class PropsArray : PropRoot
    {
        public ScriptFieldPlayerPreferenceArrayInt pref;
        public int index = 0;

        /// <summary>
        /// The initial value is read at index, while the handler below is called for changes at
        /// every index and keeps only this one.
        /// </summary>
        public override void Start(QuestEvents q)
        {
            this.q = q;

            pref.f.onchange += changed_;
            changed(pref.f[index]);
        }

        public void changed_(int i, int v)
        {
            if (i == index)
                changed(v);
        }

        /// <summary>
        /// For example, field "levels" with index 2 gives "levels[2]".
        /// </summary>
        public override string name()
        {
            return pref.field + "[" + index + "]";
        }
    }

    /// <summary>
    /// Keeps the event name, the last value reported or loaded from the server (exValue), and at
    /// most one pending action.
    /// </summary>
    public abstract class PropRoot
    {
        [QuestEvent] public string vnt;
        protected QuestEvents q;
        public bool debug;

        public abstract void Start(QuestEvents q);

        public abstract String name();

        /// <summary>
        /// Starts as a no-op and is set to null once run, so apply runs each pending action at most
        /// once.
        /// </summary>
        Action currentAction = () => { };

        long exValue;
        private bool synchronized;

        protected PropRoot()
        {
        }

        /// <summary>
        /// Until this runs, apply does nothing, so changes made before loading stay pending and
        /// only the latest one survives.
        /// </summary>
        public void Sync(Event evnt)
        {
            synchronized = true;
            exValue = evnt.value;
        }

        public void changed(int i)
        {
            changed((long) i);
        }
        /// <summary>
        /// Replaces any earlier pending action, so only the newest value counts. The comparison
        /// runs at apply time: with baseline 10 and value 25 it sends 15 and moves the baseline to
        /// 25, and a value at or below the baseline sends nothing.
        /// </summary>
        public void changed(long i)
        {
            q.changed++;
            currentAction = () =>
            {
                if (i > exValue)
                {
                    PluginScript.Instance.SendServicesEvent(vnt, (int) (i - exValue));
                    exValue = i;
                }
            };
        }

        public void apply()
        {
            if (synchronized && currentAction != null)
            {
                currentAction();
                currentAction = null;
            }
        }
    }

    /// <summary>
    /// changed counts every reported change, lastFrame holds it as of the previous LateUpdate, and
    /// lastSync holds it as of the last apply.
    /// </summary>
    private bool synchronized;
    [HideInInspector] public int changed = 0;
    private int lastSync;
    private int lastFrame;

    /// <summary>
    /// The result code is ignored. A tracker whose event id matches no loaded event is never
    /// synced, so its changes are never sent.
    /// </summary>
    private void onSyncEvents(int code, List<Event> li)
    {
        synchronized = true;
        foreach (var p in properties)
        {
            var idandroid_of_event = PluginScript.Instance.idandroid_of_event(p.vnt);
            foreach (var e in li)
                if (e.id == idandroid_of_event)
                    p.Sync(e);
        }
    }

    /// <summary>
    /// Example: changes in frame 1 raise changed to 3 and set lastFrame to 3. In frame 2 nothing
    /// changes, so lastFrame equals changed and lastSync 0 is below 3, so all trackers apply and
    /// lastSync becomes 3.
    /// </summary>
    private void LateUpdate()
    {
        if (!synchronized)
            return;
        if (lastFrame == changed && lastSync < changed)
        {
            lastSync = changed;
            foreach (var l in properties)
                l.apply();
        }

        lastFrame = changed;
    }

    /// <summary>
    /// On Amazon this returns before the trackers start, so nothing is subscribed or sent. The
    /// counter is reset before the trackers start because each tracker's Start increments it.
    /// </summary>
    void Start()
    {
        if (AndroidPlugin.Core.IsAmazon())
            return;
        if (AndroidPlugin.GameServices.isSignedIn())
            Connected();
        else
            CollectionEventManager.eventGameServices_onSignInSucceeded += Connected;


        changed = 0;


        foreach (var p in properties)
            p.Start(this);
    }

    /// <summary>
    /// Removing before adding keeps a single handler when Connected runs more than once.
    /// </summary>
    private void Connected()
    {
        AndroidPlugin.GameServices.Events.load(true);
        CollectionEventManager.eventGameServices_onQuestEventResult -= onSyncEvents;
        CollectionEventManager.eventGameServices_onQuestEventResult += onSyncEvents;
    }

    /// <summary>
    /// Unsubscribes from the static events so they no longer call this destroyed component.
    /// </summary>
    void OnDestroy()
    {
        CollectionEventManager.eventGameServices_onSignInSucceeded -= Connected;
        CollectionEventManager.eventGameServices_onQuestEventResult -= onSyncEvents;
    }
}

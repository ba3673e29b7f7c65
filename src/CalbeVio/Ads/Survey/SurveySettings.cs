/*
 * Holds the ordered list of survey providers along with the opened, closed and finished callbacks,
 * and picks which provider to use. The priority list comes from a caller-supplied function, which
 * runs once in the constructor and again in RecomputePriorities, at most once per 60 minutes.
 * Every lookup goes through GetSurvey, which runs Init on first use so that each provider in the
 * current list receives these settings via RegisterSettings. Later recomputes register only
 * providers that are new to the list. Opened and closed callbacks are queued to the main thread
 * rather than run on the calling thread.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using CalbeVio.Ads.Survey.Pollfish;
using CalbeVio.Logging;
using CalbeVio.Singleton;
using CalbeVio.Threading;

namespace CalbeVio.Ads.Survey
{
    public class SurveySettings
    {
        /// <summary>
        /// Minimum gap in minutes between two recomputes: a call 30 minutes after the last one
        /// returns early, while a call 61 minutes after it runs.
        /// </summary>
        private const int MINUTES_RECOMPUTE = 60;

        protected bool Initialized;
        private OnSurveyOpenedDelegate OnSurveyOpened;
        private OnSurveyClosedDelegate OnSurveyClosed;
        /// <summary>
        /// Public, and never invoked in this class; the constructor only stores it.
        /// </summary>
        public OnSurveyFinishedDelegate OnSurveyFinished;

        /// <summary>
        /// Starts at DateTime's default value, so the first RecomputePriorities call always passes
        /// the 60-minute check.
        /// </summary>
        private DateTime LastRecompute;

        public SurveySettings(Func<IList<SurveyTypes>> computePriorities, OnSurveyFinishedDelegate callbackFinished, OnSurveyOpenedDelegate callbackOpened, OnSurveyClosedDelegate callbackClosed, PollfishSettings pollfishSettings = null)
        {
            if(Logging.Logging.IsDebugging)
                Logging.Logging.Info(this, "ctor");

            //store for reload
            if(callbackFinished != null)
                OnSurveyFinished = callbackFinished;
            if (callbackOpened != null)
                OnSurveyOpened = callbackOpened;
            if (callbackClosed != null)
                OnSurveyClosed = callbackClosed;

            PollfishSettings = pollfishSettings;

            ComputePriorities = computePriorities;

            //initial priorities
            Priorities = computePriorities();
        }

        public PollfishSettings PollfishSettings { get; set; }

        public IList<SurveyTypes> Priorities { get; protected set; }

        public Func<IList<SurveyTypes>> ComputePriorities { get; protected set; }

        public void InvokeSurveyOpened()
        {
            if(OnSurveyOpened != null)
            {
                Threading.ThreadingHandler.Instance.QueueOnMainThread(() =>
                    {
                        // Checked again inside the queued action because the field is read when
                        // the main thread runs the action, not when it was queued.
                        if (OnSurveyOpened != null)
                            OnSurveyOpened();
                    }
                    );
            }
        }

        public void InvokeSurveyClosed()
        {
            if (OnSurveyClosed != null)
            {
                Threading.ThreadingHandler.Instance.QueueOnMainThread(() =>
                    {
                        if (OnSurveyClosed != null)
                            OnSurveyClosed();
                    }
                    );
            }
        }

        public void RecomputePriorities ()
        {
            if(Logging.Logging.IsDebugging)
                Logging.Logging.Info(this, "RecomputePriorities");

            if (DateTime.Now.ToUniversalTime().Subtract(LastRecompute).TotalMinutes <= MINUTES_RECOMPUTE)
                return;
            
            LastRecompute = DateTime.Now.ToUniversalTime();
            IList<SurveyTypes> priorities = ComputePriorities();

            //determine changes so there is no circular recursion here
            //prio are now the newly calculated ones
            IList<SurveyTypes> newPriorities = priorities != null ? new List<SurveyTypes>(priorities) : new List<SurveyTypes>(0);
            //Priorities are the 'old' ones
            IList<SurveyTypes> oldPriorities = Priorities != null ? new List<SurveyTypes>(Priorities) : new List<SurveyTypes>(0);
            // Removes each old entry from the copy of the new list, leaving only added types: old
            // {A} and new {A, B} leave {B}, so only B gets RegisterSettings.
            foreach (SurveyTypes oldPriority in oldPriorities)
            {
                newPriorities.Remove(oldPriority);
            }

            foreach (SurveyTypes newPriority in newPriorities)
            {
                ISurveySingleton vv = GetSurvey(newPriority);
                if(vv != null)
                    vv.RegisterSettings(this);
            }


            // The raw result is stored as is, so Priorities can become null here; later loops
            // treat null as an empty list.
            Priorities = priorities;
        }

        public void Init ()
        {
            if (Initialized)
                return;
            
            // Set before the loop because GetSurvey calls Init again for each entry, and this flag
            // makes those nested calls return at once.
            Initialized = true;

            foreach(SurveyTypes vt in Priorities ?? new List<SurveyTypes>(0))
            {
                ISurveySingleton vv = GetSurvey(vt);
                if(vv != null)
                    vv.RegisterSettings(this);
            }
                
        }

        public ISurveySingleton GetNextAvailableSurvey ()
        {
            foreach(SurveyTypes surveyType in Priorities ?? new List<SurveyTypes>(0))
            {
                ISurveySingleton survey = GetSurvey(surveyType);
                // The first provider in priority order that reports a survey wins.
                if (survey != null && survey.HasSurvey())
                    return survey;
            }

            // Only a null or empty list triggers a recompute, and this call still returns null
            // even if the recompute finds providers.
            if (Priorities == null || Priorities.Count == 0)
            {
                //we should be running out of survey options, try to recompute
                //however this should only happen, if the determination circumstances get changed i.e. new revenue data
                RecomputePriorities ();
            }
            return null;
        }

        public ISurveySingleton GetSurvey (SurveyTypes surveyType)
        {
            Init ();
            return surveyType.GetSurvey();
        }
    }
}

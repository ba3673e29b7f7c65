namespace CalbeVio.Rating
{
    using System.Collections;
    using CalbeVio.Logging;
    using CalbeVio.Singleton;
    using CalbeVio.Target;
    using UnityEngine;

    /// <summary>
    /// Handler class for the rating service.
    /// </summary>
    public class RatingHandler : Singleton<RatingHandler>
    {
        /// <summary>
        /// The settings.
        /// </summary>
        protected RatingSettings Settings;

        /// <summary>
        /// Initializes a new instance of the <see cref="RatingHandler"/> class.
        /// </summary>
        public RatingHandler()
        {
        }

        /// <summary>
        /// Settings assigned through RegisterSettings before Start are registered again after
        /// InitOnStart. This only repeats the assignment and its log.
        /// </summary>
        private void Start()
        {
            this.InitOnStart();

            if (this.Settings != null)
            {
                this.RegisterSettings(this.Settings);
            }
        }

        /// <summary>
        /// Initialization code for a given service.
        /// </summary>
        protected void InitOnStart()
        {
            if (Logging.IsDebugging)
            {
                Logging.Info(this, "InitOnStart");
            }
        }

        /// <summary>
        /// Registers the settings.
        /// </summary>
        /// <param name="settings">Settings.</param>
        public void RegisterSettings(RatingSettings settings)
        {
            if (Logging.IsDebugging)
            {
                Logging.Info(this, "RegisterSettings");
            }

            this.Settings = settings;
        }

        /// <summary>
        /// Shows the rating dialog.
        /// </summary>
        /// <param name="callbackDone">Callback done.</param>
        public void ShowRatingDialog(System.Action callbackDone)
        {
            // Settings must be registered before this call, otherwise it throws. The page depends
            // on the build target, and with no matching target the URL is empty.
            Application.OpenURL(this.Settings.GetRatingUrl());

            if (callbackDone != null)
            {
                // The callback is not tied to the user finishing the rating. It only fires after
                // the configured delay.
                this.StartCoroutine(
                    this.FireCallbackRatingDelayed(callbackDone)
                );
            }
        }

        /// <summary>
        /// Fires the callback rating delayed.
        /// </summary>
        /// <returns>The callback rating delayed.</returns>
        /// <param name="callback">Callback.</param>
        private IEnumerator FireCallbackRatingDelayed(System.Action callback)
        {
            // The coroutine runs on this component, so if its GameObject is deactivated or
            // destroyed before the delay ends, the callback never fires.
            yield return new WaitForSeconds(this.Settings.CallbackRatingDelayInSeconds);

            if (callback != null)
            {
                callback();
            }
        }
    }
}

using System;
using UnityEngine;

namespace DORNEMEX
{
    /// <summary>
    /// What kind of build this is, and the choices that follow from it. This is the released PC
    /// game: not a demo, not a marketing build.
    /// </summary>
    public static class Policy
    {
        private const bool RELEASE_BUILD = true;
        private const bool DEMO_BUILD = false;
        private const bool MARKETING_BUILD = false;

        public static bool IsReleaseBuild()
        {
            return RELEASE_BUILD;
        }

        public static bool IsDemoBuild()
        {
            return DEMO_BUILD;
        }

        /// <summary>
        /// Marketing builds go straight to a fixed challenge race.
        /// </summary>
        public static bool IsMarketingBuild()
        {
            return MARKETING_BUILD;
        }

        public static bool IsEditor()
        {
            return Application.isEditor;
        }

        /// <summary>
        /// A run without graphics (Unity's -nographics switch): nothing that only shows is made.
        /// </summary>
        public static bool IsHeadless()
        {
            foreach (string arg in Environment.GetCommandLineArgs())
            {
                if (string.Equals(arg, "-nographics", StringComparison.OrdinalIgnoreCase))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// For profiling: every race starts the same way (grid, random seed).
        /// </summary>
        public static bool ForceConsistentStart()
        {
            return false;
        }

        /// <summary>
        /// For profiling: heats are not run, so each event is one race.
        /// </summary>
        public static bool ProfileEachEvent()
        {
            return false;
        }

        // The PC game lets the player set these in the options.
        public static bool IsTransmissionPresentedAsUserFacingOption()
        {
            return true;
        }

        public static bool IsBrakeSmoothingPresentedAsUserFacingOption()
        {
            return true;
        }

        public static bool IsMechanicalFailuresPresentedAsUserFacingOption()
        {
            return true;
        }
    }
}

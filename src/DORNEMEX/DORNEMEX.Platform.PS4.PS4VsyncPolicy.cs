/*
 * Turns Unity vsync on while a track or fullscreen movie is active and off otherwise. Enter and
 * leave notifications share one counter, so overlapping regions keep vsync on until the last one
 * is left.
 */
using UnityEngine;

namespace DORNEMEX {
    public class PS4VsyncPolicy : IPlatformVsyncPolicy {
        private int m_vsync_region_counter;

        public PS4VsyncPolicy() {
            this.m_vsync_region_counter = 0;
            // Starts with vsync off until the first region is entered.
            QualitySettings.vSyncCount = 0;
        }

        private static int get_vsync_count() {
            PlatformType plat = PlatformProxy.platformFeatures.GetPlatformType();
            // Enhanced platforms wait for every vertical blank (1), and others wait for every
            // second one (2).
            return plat.isEnhanced ? 1 : 2;
        }

        private void enter_vsync_region() {
            ++this.m_vsync_region_counter;
            if (this.m_vsync_region_counter > 0) {
                QualitySettings.vSyncCount = get_vsync_count();
            }
        }

        private void leave_vsync_region() {
            --this.m_vsync_region_counter;
            if (this.m_vsync_region_counter <= 0) {
                QualitySettings.vSyncCount = 0;
            }
        }

        void IPlatformVsyncPolicy.NotifyEnterTrack() {
            this.enter_vsync_region();
        }

        void IPlatformVsyncPolicy.NotifyLeaveTrack() {
            this.leave_vsync_region();
        }

        void IPlatformVsyncPolicy.NotifyEnterFullscreenMovie() {
            this.enter_vsync_region();
        }

        void IPlatformVsyncPolicy.NotifyLeaveFullscreenMovie() {
            this.leave_vsync_region();
        }
    }
}

/*
 * Supplies the Steam platform's services behind IPlatformFeatures. Each service is built once and
 * returned as the same instance by its getter, and most are PC or null implementations. The
 * constructor creates the PC controller manager, picks a movie player by the headless policy, adds
 * a SteamManager component to a new system GameObject and creates the platform state. PlatformInit
 * starts the controller manager and clears save data when the command line asks for it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace DORNEMEX.Platform.Steam {
    public class SteamPlatformFeatures : IPlatformFeatures, PC.IPCPlatformFeatures {
        private IPlatMoviePlayer m_movie_player;
        /// <summary>
        /// STEAM makes isPC true, and isEnhanced is false for this base PlatformType.
        /// </summary>
        private readonly PlatformType m_plat_type = new PlatformType(PlatformType.Platform.STEAM);
        /// <summary>
        /// Field initializers run before the constructor body, so these objects exist before the
        /// SteamManager GameObject is created.
        /// </summary>
        private readonly IPlatformCommandLineParams m_command_line_params = new PC.SteamPlatformCommandLineParams();
        private readonly IPlatformDLCLoader m_dlc = new SteamPlatformDLCLoader();
        private readonly IPlatformNetworkConnectionManager m_net_conn_man = new Null.NullNetworkConnectionManager();
        private readonly IPlatformTemporaryStorage m_tmp_storage = new PCPlatformTemporaryStorage();
        private readonly IPlatformStreamingInstall m_strm_inst = new Null.NullPlatformStreamingInstall();
        private readonly IPlatformMessageDialog m_msg = new Null.NullPlatformMessageDialog();
        private readonly IPlatformVsyncPolicy m_vsync_policy = new NullPlatformVsyncPolicy();
        private readonly IPlatformRenderer m_renderer = new NullPlatformRenderer();

        private readonly SteamPlatformState m_state;

        private readonly PC.PCControllerManager m_controller_man;
        /// <summary>
        /// Explicit implementation, reachable only through a PC.IPCPlatformFeatures reference.
        /// </summary>
        PC.PCControllerManager PC.IPCPlatformFeatures.GetPCControllerManager() {
            return this.m_controller_man;
        }

        public SteamPlatformFeatures() {
            this.m_controller_man = new PC.PCControllerManager();

            // Headless runs get a null movie player.
            if (Policy.IsHeadless() == false) {
                this.m_movie_player = new UnityPlatformMoviePlayer();
            } else {
                this.m_movie_player = new Null.NullMoviePlayer();
            }

            // create the SteamManager GameObject
            GameObject new_man = DORNEMEX.Globals.AppManager.CreateSysGameObject("SteamManager");
            new_man.AddComponent<SteamManager>();

            this.m_state = new SteamPlatformState();
        }

        PlatformType IPlatformFeatures.GetPlatformType() {
            return this.m_plat_type;
        }

        IEnumerator IPlatformFeatures.PlatformInit() {
            this.m_controller_man.Begin();

            if (this.m_command_line_params.ShouldClearCloudSaveData()) {
                // ClearAllCloudSaveData also calls
                // PCMemCardTransport.BackupAndDeleteLocalUserData, even when cloud storage is off.
                SteamMemCardTransport.ClearAllCloudSaveData();
            }

            // Finishes in a single step; nothing here waits for Steam.
            yield break;
        }

        IPlatMoviePlayer IPlatformFeatures.GetMoviePlayer() {
            return this.m_movie_player;
        }

        public IPlatformState GetPlatformState() {
            return this.m_state;
        }

        public IPlatformNetworkConnectionManager GetNetworkConnectionManager() {
            return this.m_net_conn_man;
        }

        public IPlatformDLCLoader GetDLCLoader() {
            return this.m_dlc;
        }

        IPlatformCommandLineParams IPlatformFeatures.GetCommandLineParams() {
            return this.m_command_line_params;
        }

        IPlatformTemporaryStorage IPlatformFeatures.GetTemporaryStorage() {
            return this.m_tmp_storage;
        }

        IPlatformStreamingInstall IPlatformFeatures.GetStreamingInstall() {
            return this.m_strm_inst;
        }

        IPlatformMessageDialog IPlatformFeatures.GetMessageDialog() {
            return this.m_msg;
        }

        IPlatformVsyncPolicy IPlatformFeatures.GetVsyncPolicy() {
            return this.m_vsync_policy;
        }

        IPlatformRenderer IPlatformFeatures.GetRenderer() {
            return this.m_renderer;
        }
    }
}

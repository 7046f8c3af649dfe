/*
 * Saves and loads text to Steam Cloud when cloud storage is enabled for both account and app,
 * keeping the PC transport as a local copy and fallback. Save encodes UTF-8, optionally XORs it,
 * starts an async cloud write, polls each frame until the callback clears m_writing or 30 seconds
 * pass, then always runs the PC save. Load reads the cloud file the same way, reverses the XOR and
 * yields the string, and any cloud miss or failure falls through to the PC load. Callbacks and
 * coroutines share one set of writing and reading fields.
 */
using System.Collections;
using System.IO;
using Steamworks;
using System.Text;
using UnityEngine;

namespace DORNEMEX.Platform.Steam {
    public class SteamMemCardTransport : IMemCardTransport {
        /// <summary>
        /// Seconds of real time, measured with realtimeSinceStartup, that Save and Load wait for a
        /// callback.
        /// </summary>
        const float TIMEOUT = 30.0f;

        private IMemCardTransport m_pc;
        
        Steamworks.CallResult<RemoteStorageFileWriteAsyncComplete_t> m_write_cr;
        Steamworks.CallResult<RemoteStorageFileReadAsyncComplete_t> m_read_cr;
        /// <summary>
        /// Read once in the constructor, so a later change to the Steam cloud settings is not seen
        /// by this instance.
        /// </summary>
        private bool m_cloud_active;
        private bool m_writing;
        private bool m_write_success;
        private byte[] m_read_bytes;
        private bool m_reading;
        private bool m_read_success;

        public SteamMemCardTransport() {            
            this.m_cloud_active = 
                SteamRemoteStorage.IsCloudEnabledForAccount() 
                    && SteamRemoteStorage.IsCloudEnabledForApp();

            this.m_pc = new PC.PCMemCardTransport();
            // Each CallResult is bound to its callback here; calling Set with a call handle later
            // routes that call's completion to the callback.
            this.m_write_cr = Steamworks.CallResult<RemoteStorageFileWriteAsyncComplete_t>.Create(on_write_complete);            
            this.m_read_cr = Steamworks.CallResult<RemoteStorageFileReadAsyncComplete_t>.Create(on_read_complete);

        }

        static string get_filename(string save_id) {
            // A save_id of "3" gives "savedata3.dat".
            return string.Format("savedata{0}.dat", save_id);
        }

        void on_write_complete(RemoteStorageFileWriteAsyncComplete_t p, bool io_failure) {
            // Clearing m_writing ends the wait loop in Save; success needs both no IO failure and
            // an OK result.
            this.m_writing = false;
            if (io_failure || p.m_eResult != EResult.k_EResultOK) {
                this.m_write_success = false;
            } else {
                this.m_write_success = true;
            }
        }

        void on_read_complete(RemoteStorageFileReadAsyncComplete_t p, bool io_failure) {
            this.m_reading = false;
            this.m_read_success = false;
            if (io_failure || p.m_eResult != EResult.k_EResultOK) {
                return;
            }

            uint bytes_read = p.m_cubRead;
            // The buffer is sized to the byte count Steam reports and filled by
            // FileReadAsyncComplete; if that copy fails, the buffer is dropped so Load sees no
            // data.
            this.m_read_bytes = new byte[bytes_read];

            bool res = SteamRemoteStorage.FileReadAsyncComplete(p.m_hFileReadAsync, this.m_read_bytes, (uint)bytes_read);
            if (res == false) {
                this.m_read_success = false;
                this.m_read_bytes = null;
                return;
            }

            this.m_read_success = true;
        }

        /// <summary>
        /// Deletes every cloud file of this app when cloud is active, then calls
        /// PCMemCardTransport.BackupAndDeleteLocalUserData in either case.
        /// </summary>
        public static void ClearAllCloudSaveData() {
            bool cloud_active = 
                SteamRemoteStorage.IsCloudEnabledForAccount() 
                    && SteamRemoteStorage.IsCloudEnabledForApp();

            if (cloud_active) {
                int total_files = SteamRemoteStorage.GetFileCount();
                // Walks indices downward, so if a delete renumbers the files after it, the lower
                // indices still point at files not yet deleted.
                for (int i = (total_files-1); i >= 0; --i) {
                    int filesize;
                    string filename = SteamRemoteStorage.GetFileNameAndSize(i, out filesize);
                    SteamRemoteStorage.FileDelete(filename);
                }
            }

            DORNEMEX.Platform.PC.PCMemCardTransport.BackupAndDeleteLocalUserData();
        }

        IEnumerator IMemCardTransport.Init() {
            yield break;
        }

        IEnumerator IMemCardTransport.Save(string save_id, string data) {
            bool success = false;
            DORNEMEX.Util.Ignore(success);

            if (this.m_cloud_active) {
                /* save passes or fails, there is a defined action for you to respond to when this occurs. Therefore, 
                 we do not need to yield asynchronously.
                */
                success = true;

                byte[] bytes = Encoding.UTF8.GetBytes(data);
                // Each byte is XORed with the key character at i modulo the key length, so with a
                // 4-character key, byte 5 uses key[1]. Load repeats the same step, which restores
                // the bytes.
                if (DORNEMEX.Platform.PC.PCMemCardTransport.UseXOREncryption()) {
                    string key = DORNEMEX.Platform.PC.PCMemCardTransport.GetXORKey();
                    for (int i = 0; i < bytes.Length; ++i) {
                        byte to_xor = bytes[i];
                        bytes[i] = (byte)(to_xor ^ key[i % key.Length]);
                    }
                }

                string filename = get_filename(save_id);
                SteamAPICall_t sapt = SteamRemoteStorage.FileWriteAsync(filename, bytes, (uint)bytes.Length);

                // An invalid handle means the write never started; the PC save below still runs.
                if (sapt == SteamAPICall_t.Invalid) {
                    success = false; // it'll get saved on PC anyway
                } else {
                    this.m_write_cr.Set(sapt);
                    this.m_writing = true;
                    // Reset before waiting so a result left from an earlier write is not taken for
                    // this one.
                    this.m_write_success = false;
                    float t0 = UnityEngine.Time.realtimeSinceStartup;
                    while (this.m_writing) {
                        float t = UnityEngine.Time.realtimeSinceStartup;
                        float dt = t - t0;
                        // A timeout ends the wait with success false.
                        if (dt > TIMEOUT) {
                            success = false;
                            break;
                        }
                        yield return null;
                    }

                    if (this.m_write_success) {
                        float write_time = (UnityEngine.Time.realtimeSinceStartup - t0);
                    }
                }
            }

            // write it locally as well in the PC save system (cache)
            IEnumerator e = this.m_pc.Save(save_id, data);
            // The PC transport's save enumerator is yielded for the coroutine runner to execute,
            // whatever the cloud result.
            yield return e;
        }

        IEnumerator IMemCardTransport.FlushSave() {
            // With cloud active nothing is flushed, not even the PC copy; otherwise the PC
            // transport's flush is yielded.
            if (this.m_cloud_active) {
                /* nop */
            } else {
                yield return this.m_pc.FlushSave();
            }
        }

        /// <summary>
        /// The loaded text is delivered by yielding it as a string; the other yields are null frame
        /// waits, and no string is yielded when neither source has data.
        /// </summary>
        IEnumerator IMemCardTransport.Load(string save_id) {
            bool success = false;

            if (this.m_cloud_active) {
                success = true;

                byte[] bytes = null;
                string filename = get_filename(save_id);
                // A save missing from the cloud goes straight to the PC fallback.
                if (SteamRemoteStorage.FileExists(filename) == false) {
                    success = false;
                } else {
                    int size = SteamRemoteStorage.GetFileSize(filename);
                    SteamAPICall_t sapt = SteamRemoteStorage.FileReadAsync(filename, 0, (uint)size);
                    if (sapt == SteamAPICall_t.Invalid) {
                        success = false;
                    } else {
                        this.m_read_cr.Set(sapt);
                        this.m_reading = true;
                        this.m_read_bytes = null; // indicate no readbytes 
                        this.m_read_success = false;
                        float t0 = UnityEngine.Time.realtimeSinceStartup;
                        while (this.m_reading) {
                            float t = UnityEngine.Time.realtimeSinceStartup;
                            float dt = t - t0;
                            if (dt > TIMEOUT) {
                                success = false;
                                break;
                            }
                            yield return null;
                        }

                        if (this.m_read_success) {
                            float read_time = (UnityEngine.Time.realtimeSinceStartup - t0);
                        }
                    }

                    // A timeout sets success false, and a failed read leaves m_read_bytes null;
                    // either way the PC fallback runs.
                    if (success) {
                        if (this.m_read_bytes == null) {
                            success = false;
                        } else {
                            bytes = this.m_read_bytes;
                            this.m_read_bytes = null;
                        }
                    }

                    if (success && bytes != null) {
                        if (DORNEMEX.Platform.PC.PCMemCardTransport.UseXOREncryption()) {
                            string key = DORNEMEX.Platform.PC.PCMemCardTransport.GetXORKey();
                            for (int i = 0; i < bytes.Length; ++i) {
                                byte to_xor = bytes[i];
                                bytes[i] = (byte)(to_xor ^ key[i % key.Length]);
                            }
                        }

                        // Yields the decoded text; success stays true, so the PC fallback below is
                        // skipped.
                        yield return Encoding.UTF8.GetString(bytes);
                    }
                }
            }
           
            // no options - go with PC version
            if (success == false) {
                // Wraps the PC load so its string can be taken out, steps it once per frame until
                // Update returns false, and yields its value only if it produced one.
                DORNEMEX.Utility.Coroutines.ProductiveCoroutine<string> to_load = new DORNEMEX.Utility.Coroutines.ProductiveCoroutine<string>(this.m_pc.Load(save_id));
                DORNEMEX.Utility.Coroutines.NestedCoroutineIterator nci = new DORNEMEX.Utility.Coroutines.NestedCoroutineIterator(to_load);
                while (nci.Update()) {
                    yield return null;
                }

                if (to_load.HasValue()) {
                    yield return to_load.Value();
                }
            }
        }
    }
}

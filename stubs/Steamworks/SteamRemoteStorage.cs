// Stand-in for the Steam API (Steamworks.NET): Steam Cloud remote storage, as files in the folder
// SteamStandIn.RemoteStoragePath. Async reads and writes do their work at once and deliver their
// results at the next SteamAPI.RunCallbacks.
using System;
using System.Collections.Generic;
using System.IO;

namespace Steamworks
{
    public static class SteamRemoteStorage
    {
        private static readonly Dictionary<ulong, byte[]> s_reads = new Dictionary<ulong, byte[]>();

        public static bool IsCloudEnabledForAccount()
        {
            return SteamStandIn.CloudEnabledForAccount;
        }

        public static bool IsCloudEnabledForApp()
        {
            return SteamStandIn.CloudEnabledForApp;
        }

        private static string path_of(string file)
        {
            return Path.Combine(SteamStandIn.RemoteStoragePath, file);
        }

        private static string[] files()
        {
            if (!Directory.Exists(SteamStandIn.RemoteStoragePath))
            {
                return new string[0];
            }
            string[] all = Directory.GetFiles(SteamStandIn.RemoteStoragePath);
            Array.Sort(all, StringComparer.Ordinal);
            return all;
        }

        public static int GetFileCount()
        {
            return files().Length;
        }

        public static string GetFileNameAndSize(int iFile, out int pnFileSizeInBytes)
        {
            string[] all = files();
            if (iFile < 0 || iFile >= all.Length)
            {
                pnFileSizeInBytes = 0;
                return string.Empty;
            }
            pnFileSizeInBytes = (int)new FileInfo(all[iFile]).Length;
            return Path.GetFileName(all[iFile]);
        }

        public static bool FileExists(string pchFile)
        {
            return File.Exists(path_of(pchFile));
        }

        public static int GetFileSize(string pchFile)
        {
            return FileExists(pchFile) ? (int)new FileInfo(path_of(pchFile)).Length : 0;
        }

        public static bool FileDelete(string pchFile)
        {
            if (!FileExists(pchFile))
            {
                return false;
            }
            File.Delete(path_of(pchFile));
            return true;
        }

        public static bool FileWrite(string pchFile, byte[] pvData, int cubData)
        {
            Directory.CreateDirectory(SteamStandIn.RemoteStoragePath);
            byte[] data = new byte[cubData];
            Array.Copy(pvData, data, cubData);
            // A failed disk write throws an exception here, whereas Steam's FileWrite returns
            // false.
            File.WriteAllBytes(path_of(pchFile), data);
            return true;
        }

        public static SteamAPICall_t FileWriteAsync(string pchFile, byte[] pvData, uint cubData)
        {
            if (!SteamAPI.s_initialized || pvData == null || cubData > pvData.Length)
            {
                return SteamAPICall_t.Invalid;
            }
            SteamAPICall_t call = CallbackDispatcher.NewCall();
            RemoteStorageFileWriteAsyncComplete_t result = new RemoteStorageFileWriteAsyncComplete_t();
            try
            {
                FileWrite(pchFile, pvData, (int)cubData);
                result.m_eResult = EResult.k_EResultOK;
            }
            catch (IOException)
            {
                result.m_eResult = EResult.k_EResultFail;
            }
            // The I/O-failure flag is always false here, so a handler never sees the failure Steam
            // reports when it cannot deliver a call result.
            CallbackDispatcher.PostCallResult(call, result, false);
            return call;
        }

        public static SteamAPICall_t FileReadAsync(string pchFile, uint nOffset, uint cubToRead)
        {
            if (!SteamAPI.s_initialized)
            {
                return SteamAPICall_t.Invalid;
            }
            SteamAPICall_t call = CallbackDispatcher.NewCall();
            RemoteStorageFileReadAsyncComplete_t result = new RemoteStorageFileReadAsyncComplete_t();
            result.m_hFileReadAsync = call;
            result.m_nOffset = nOffset;
            if (!FileExists(pchFile))
            {
                result.m_eResult = EResult.k_EResultFileNotFound;
            }
            else
            {
                byte[] all = File.ReadAllBytes(path_of(pchFile));
                if (nOffset > all.Length || nOffset + cubToRead > all.Length)
                {
                    result.m_eResult = EResult.k_EResultInvalidParam;
                }
                else
                {
                    byte[] part = new byte[cubToRead];
                    Array.Copy(all, nOffset, part, 0, cubToRead);
                    s_reads[call.m_SteamAPICall] = part;
                    result.m_cubRead = cubToRead;
                    result.m_eResult = EResult.k_EResultOK;
                }
            }
            CallbackDispatcher.PostCallResult(call, result, false);
            return call;
        }

        /// <summary>
        /// Copies the bytes of a finished read into the buffer; each read can be taken once.
        /// </summary>
        public static bool FileReadAsyncComplete(SteamAPICall_t hReadCall, byte[] pvBuffer, uint cubToRead)
        {
            if (!s_reads.TryGetValue(hReadCall.m_SteamAPICall, out byte[] data) || cubToRead > data.Length || pvBuffer.Length < cubToRead)
            {
                return false;
            }
            s_reads.Remove(hReadCall.m_SteamAPICall);
            Array.Copy(data, pvBuffer, cubToRead);
            return true;
        }
    }
}

using System;
using System.Collections;
using System.IO;
using System.Text;
using UnityEngine;

namespace DORNEMEX.Platform.PC
{
    /// <summary>
    /// Saves to files in the SaveData folder of the game's persistent data folder, one file per
    /// save id. A save file holds the save text as UTF-8, each byte XORed with the key (byte i
    /// with key[i % key.Length]); loading undoes it with the same key, so the two must stay
    /// alike. Each Save writes its file whole, through a temporary file, so there is nothing left
    /// for FlushSave to do.
    /// </summary>
    public class PCMemCardTransport : IMemCardTransport
    {
        private const string XOR_KEY = "DORNEMEX.SaveData";

        public static bool UseXOREncryption()
        {
            return true;
        }

        public static string GetXORKey()
        {
            return XOR_KEY;
        }

        private static string get_save_folder()
        {
            return Path.Combine(Application.persistentDataPath, "SaveData");
        }

        /// <summary>
        /// save_id "3" gives "savedata3.dat", the name the Steam Cloud copy has too.
        /// </summary>
        private static string get_path(string save_id)
        {
            return Path.Combine(get_save_folder(), string.Format("savedata{0}.dat", save_id));
        }

        private static void xor(byte[] bytes)
        {
            string key = GetXORKey();
            for (int i = 0; i < bytes.Length; ++i)
            {
                bytes[i] = (byte)(bytes[i] ^ key[i % key.Length]);
            }
        }

        /// <summary>
        /// Moves every local save file into a new folder under SaveDataBackup (named after the
        /// time), so the next load finds none and starts a new profile.
        /// </summary>
        public static void BackupAndDeleteLocalUserData()
        {
            string folder = get_save_folder();
            if (!Directory.Exists(folder))
            {
                return;
            }

            string backup = Path.Combine(Application.persistentDataPath, "SaveDataBackup", DateTime.Now.ToString("yyyyMMdd-HHmmss"));
            Directory.CreateDirectory(backup);
            foreach (string f in Directory.GetFiles(folder))
            {
                File.Copy(f, Path.Combine(backup, Path.GetFileName(f)), true);
                File.Delete(f);
            }
        }

        IEnumerator IMemCardTransport.Init()
        {
            Directory.CreateDirectory(get_save_folder());
            yield break;
        }

        IEnumerator IMemCardTransport.Save(string save_id, string data)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(data);
            if (UseXOREncryption())
            {
                xor(bytes);
            }

            Directory.CreateDirectory(get_save_folder());
            string path = get_path(save_id);
            string tmp = path + ".tmp";
            File.WriteAllBytes(tmp, bytes);
            File.Move(tmp, path, true);
            yield break;
        }

        IEnumerator IMemCardTransport.FlushSave()
        {
            yield break;
        }

        /// <summary>
        /// Yields the save text when the file is there, and nothing when it is not.
        /// </summary>
        IEnumerator IMemCardTransport.Load(string save_id)
        {
            string path = get_path(save_id);
            if (!File.Exists(path))
            {
                yield break;
            }

            byte[] bytes = File.ReadAllBytes(path);
            if (UseXOREncryption())
            {
                xor(bytes);
            }

            yield return Encoding.UTF8.GetString(bytes);
        }
    }
}

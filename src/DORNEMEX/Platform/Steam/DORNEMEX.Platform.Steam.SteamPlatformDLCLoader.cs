/*
 * Collects DLC files from a DLC folder under the app's install directory. If any installed DLC's
 * name ends in "Season Pass", every file there is used. Otherwise each installed DLC's name is
 * searched for asset names in parentheses, and each name picks the first file whose path contains
 * it, ignoring case. GetAllDLCPaths stores the sorted result in files. IsNewDLCAvailable rebuilds
 * the list and compares it with that stored copy, which is empty before the first GetAllDLCPaths
 * call.
 */
using Steamworks;

using System.Collections.Generic;
using System.IO;

namespace DORNEMEX.Platform.Steam {
	
	public class SteamPlatformDLCLoader : IPlatformDLCLoader {
		public SteamPlatformDLCLoader() {
		}

		public System.Collections.IEnumerator MountAllDLC() {
			yield break;
		}

		bool do_they_own_the_season_pass() {
			for (int i = 0; i < SteamApps.GetDLCCount(); ++i) {
				AppId_t app_id;
				bool is_available;
				string dlc_name;
				
				// Asks for at most 1024 characters of the DLC name.
				bool got_dlc_data = SteamApps.BGetDLCDataByIndex(i, out app_id, out is_available, out dlc_name, 1024);
				if (got_dlc_data) {
					bool dlc_subjectively_installed = SteamApps.BIsDlcInstalled(app_id);
					if (dlc_subjectively_installed == true) {
						// Only installed DLC count, and the suffix test uses the current culture,
						// ignoring case.
						if (dlc_name.EndsWith("Season Pass", System.StringComparison.CurrentCultureIgnoreCase)) {
							return true;
						}
					}
				}
			}
			
			return false;
		}

		int get_dlc_count_in_string(string dlc_to_parse) {
			int num_dlc = 0;
			int index = 0;
			while (index < dlc_to_parse.Length) {
				// Counts '(' characters only, so "Pack (a) (b)" gives 2.
				int next_left = dlc_to_parse.IndexOf('(', index);
				if (next_left == -1) {
					break;
				}
				
				++num_dlc;
				index = next_left + 1;
			}

			return num_dlc;
		}

		/// <summary>
		/// Returns the index of the asset_idx-th '(', or -1 if there are fewer; in "Pack (a) (b)",
		/// 0 gives 5 and 1 gives 9.
		/// </summary>
		int find_dlc_asset_offset_in_string(string dlc_to_parse, int asset_idx) {
			int asset_count = 0;
			int index = 0;
			while (index < dlc_to_parse.Length) {
				int next_left = dlc_to_parse.IndexOf('(', index);
				if (next_left == -1) {
					break;
				}
				
				if (asset_count == asset_idx) { // returns offset on hit
					return next_left;
				}

				index = next_left + 1;
				++asset_count;
			}

			return -1;
		}

		string get_dlc_string(string dlc_to_parse, int asset_idx) {
			int name_offset = find_dlc_asset_offset_in_string(dlc_to_parse, asset_idx);
			// Takes the text between that '(' and the next ')'; for index 1 above, the start is 10
			// and the length is 11-9-1 = 1, giving "b".
			int close_paren_offset = dlc_to_parse.IndexOf(")", name_offset);
			return dlc_to_parse.Substring(name_offset+1, close_paren_offset-name_offset-1);
		}

		void find_all_dlc_available(List<string> fill_in_files) {
			fill_in_files.Clear();

			// get everything in there.
			List<string> all_dlc = new List<string>();
			
			AppId_t app_id = SteamUtils.GetAppID();
			string my_app_install;
			SteamApps.GetAppInstallDir(app_id, out my_app_install, 1024);
			// The folder path uses '/' separators; with no such folder, all_dlc stays empty and no
			// files are returned.
			if (Directory.Exists(my_app_install + Path.AltDirectorySeparatorChar + "DLC" + Path.AltDirectorySeparatorChar)) {
				all_dlc = new List<string>(Directory.GetFiles(my_app_install + Path.AltDirectorySeparatorChar + "DLC" + Path.AltDirectorySeparatorChar));
			}
			
			bool is_season_pass_present = do_they_own_the_season_pass();
			if (is_season_pass_present) {
				for (int i = 0; i < all_dlc.Count; ++i) {
					fill_in_files.Add(all_dlc[i]);
				}
			} else {
				for (int i = 0; i < SteamApps.GetDLCCount(); ++i) {
					AppId_t appid;
					bool available;
					string name;
					
					bool got_dlc_data = SteamApps.BGetDLCDataByIndex(i, out appid, out available, out name, 1024);
					if (got_dlc_data) {
						bool dlc_subjectively_installed = SteamApps.BIsDlcInstalled(appid);
						if (dlc_subjectively_installed == true) {
							int num_dlc = get_dlc_count_in_string(name);
							
							for (int j = 0; j < num_dlc; ++j) {
								string this_dlc_name = get_dlc_string(name, j).ToLower();
								
								// search for all the dlc that match
								for (int f = 0; f < all_dlc.Count; ++f) {
									bool match_dlc = (all_dlc[f].IndexOf(this_dlc_name, System.StringComparison.OrdinalIgnoreCase) >= 0);
									if (match_dlc) {
										fill_in_files.Add(all_dlc[f]);
										// Only the first matching file is added for each asset
										// name.
										break;
									}
								}
							}
						}
					}
				}
			}
		}

		List<string> files = new List<string>();
		public string[] GetAllDLCPaths() {
			find_all_dlc_available(files);
			// Sorting lets IsNewDLCAvailable compare the lists element by element.
			files.Sort();
			return files.ToArray();
		}
		
		public bool IsNewDLCAvailable() {
			List<string> all_dlc = new List<string>();
			find_all_dlc_available(all_dlc);
			all_dlc.Sort();

			if (all_dlc.Count != files.Count) {
				return true;
			}

			for (int i = 0; i < all_dlc.Count; ++i) {
				if (all_dlc[i] != files[i]) {
					return true;
				}
			}

			return false;
		}
	}
}

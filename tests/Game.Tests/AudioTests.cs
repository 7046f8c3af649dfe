using System;
using System.Collections.Generic;
using System.IO;
using DORNEMEX;
using DORNEMEX.AudioSystem;
using DORNEMEX.AudioSystem.SerializableTypes;
using DORNEMEX.Types;
using DORNEMEX.UI.MachUI;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// What the program writes to its log while it is held (the FMOD and video stand-ins report
    /// there what would be heard and seen).
    /// </summary>
    sealed class LogCapture : IDisposable
    {
        /// <summary>
        /// The writer in place before capture is kept so Dispose can put it back. The using blocks
        /// call Dispose even when an assertion throws, so a failed test doesn't leave later tests
        /// writing into a dead buffer.
        /// </summary>
        private readonly TextWriter m_old = Console.Out;
        private readonly StringWriter m_log = new StringWriter();

        public LogCapture()
        {
            Console.SetOut(m_log);
        }

        public string Text { get { return m_log.ToString(); } }

        /// <summary>The lines that start with prefix, in order.</summary>
        public List<string> Lines(string prefix)
        {
            // The text is split on '\n' only, and '\r' is trimmed afterwards, so CRLF and LF
            // output give the same lines. For example, "[Video] play A\r\n[Video] end A\r\n" gives
            // two lines; the empty piece after the last newline fails the prefix test.
            List<string> l = new List<string>();
            foreach (string line in Text.Split('\n'))
            {
                if (line.StartsWith(prefix))
                {
                    l.Add(line.TrimEnd('\r'));
                }
            }
            return l;
        }

        public void Dispose()
        {
            Console.SetOut(m_old);
        }
    }

    /// <summary>
    /// Audio and movies as the program runs them: the music from the start, a movie the career
    /// plays, the volumes set in the options.
    /// </summary>
    [Collection("Player")]
    public class AudioJobTests
    {
        /// <summary>
        /// Open screens are matched by the name of their runtime class, such as "Career_IntroHub",
        /// not by any title they show.
        /// </summary>
        private static bool screen_open(string name)
        {
            return MachUIWindowManager.GetOpenScreens().Exists(s => s.GetType().Name == name);
        }

        [Fact]
        public void MusicPlaysFromTheStart()
        {
            using (LogCapture log = new LogCapture())
            {
                Boot.Start();
                Boot.Frames(2);

                Assert.True(DORNEMEXAudio.musicPlayer.IsPlaying());
                DORNEMEXMusicPlayer.MusicInfo song = DORNEMEXAudio.musicPlayer.GetCurrentMusicInfo();
                // Each FMOD line names the event and the bus it plays on, so this also checks the
                // routing: music goes to bus:/Music and jingles go to bus:/Jingle.
                Assert.Contains("[FMOD] start " + song.FMOD_Event + " on bus:/Music", log.Text);
                Assert.Contains("[FMOD] start event:/Music/Jingles/" + song.jingle + " on bus:/Jingle", log.Text);
                Assert.Equal(0.8f, DORNEMEXAudio.mixerManager.GetBusVolume(Mixer.MUSIC), 3);

                // The jingle ducks the spotter, smoothly, while it plays, then lets it back up.
                DORNEMEXMixerManager mixer = DORNEMEXAudio.mixerManager;
                // After only two frames the spotter bus must be partway down, neither at full
                // volume nor at the duck level. This shows it fades rather than jumping.
                Assert.InRange(mixer.GetBusVolume(Mixer.SPOTTER), 0.5f, 0.99f);
                Boot.Frames(30);
                Assert.Equal(DORNEMEXJinglePlayer.SPOTTER_DUCK_LEVEL, mixer.GetBusVolume(Mixer.SPOTTER), 3);
                // Exact equality with 1.0f requires the release to land on full volume, not just
                // near it. The wait is capped at 300 frames.
                Boot.RunUntil(() => log.Text.Contains("[FMOD] end event:/Music/Jingles/" + song.jingle) && mixer.GetBusVolume(Mixer.SPOTTER) == 1.0f, 300);
            }
        }

        [Fact]
        public void NewCareerPlaysItsIntroMovieToTheEnd()
        {
            using (LogCapture log = new LogCapture())
            {
                Boot.Start();
                List<string> movie_events = new List<string>();
                // The handlers are attached before any frame runs, so neither movie event can fire
                // unseen.
                MoviePlayer.Instance.e_on_scene_load += () => movie_events.Add("shown");
                MoviePlayer.Instance.e_on_pre_unload += () => movie_events.Add("ended");

                Boot.Frames(30);
                Boot.Press(KeyCode.Return);
                Boot.RunUntil(() => screen_open("Career_IntroHub"), 300);
                Boot.Frames(30);
                Boot.Press(KeyCode.Return);
                // A limit of 600 frames counts only frames that aren't waiting on the server,
                // because RunUntil skips those.
                Boot.RunUntil(() => log.Text.Contains("MoviePlayer: done with Career/CareerMode_Intro"), 600);

                Assert.Equal(new[] { "shown", "ended" }, movie_events);
                List<string> video = log.Lines("[Video]");
                Assert.Equal(2, video.Count);
                Assert.StartsWith("[Video] play CareerMode_Intro", video[0]);
                Assert.StartsWith("[Video] end CareerMode_Intro", video[1]);
            }
        }

        [Fact]
        public void VolumesSetInTheOptionsReachTheMixerAndCancelPutsThemBack()
        {
            Boot.Start();
            Boot.Frames(30);
            // Options, then its Audio tab.
            Boot.Press(KeyCode.DownArrow, KeyCode.DownArrow, KeyCode.RightArrow, KeyCode.RightArrow, KeyCode.Return);
            Boot.RunUntil(() => screen_open("Options_TabRoot"), 300);
            Boot.Frames(30);
            Boot.Press(KeyCode.E, KeyCode.E, KeyCode.E);
            Boot.RunUntil(() => screen_open("Options_AudioSettings"), 300);

            // Music down two steps, effects (two rows down) one.
            Boot.Press(KeyCode.LeftArrow, KeyCode.LeftArrow, KeyCode.DownArrow, KeyCode.DownArrow, KeyCode.LeftArrow);
            DORNEMEXMixerManager mixer = DORNEMEXAudio.mixerManager;
            // Two presses take the music from 10 to 8, so each press is one step on the 0–10
            // scale.
            Assert.Equal(8, mixer.GetVolume0to10(Mixer.MUSIC));
            // The bus level is the step fraction times the music's base level: 8/10 × 0.8 = 0.64.
            // For effects it is 9/10 × 1.0 = 0.9.
            Assert.Equal(0.8f * 0.8f, mixer.GetBusVolume(Mixer.MUSIC), 3);
            Assert.Equal(0.9f, mixer.GetBusVolume(Mixer.EFFECTS), 3);
            // The spotter bus, which this screen's keys didn't touch, stays at full volume.
            Assert.Equal(1.0f, mixer.GetBusVolume(Mixer.SPOTTER), 3);

            // Leaving without saving puts the volumes back.
            Boot.Press(KeyCode.Escape);
            Boot.RunUntil(() => screen_open("MachPopup"), 300);
            // The second choice in the popup leaves without saving, and all the values return to
            // their earlier settings.
            Boot.Press(KeyCode.DownArrow, KeyCode.Return);
            Boot.Frames(30);
            Assert.Equal(10, mixer.GetVolume0to10(Mixer.MUSIC));
            Assert.Equal(0.8f, mixer.GetBusVolume(Mixer.MUSIC), 3);
            Assert.Equal(1.0f, mixer.GetBusVolume(Mixer.EFFECTS), 3);
        }
    }

    /// <summary>
    /// The rules the audio rests on.
    /// </summary>
    [Collection("Player")]
    public class AudioRuleTests
    {
        [Fact]
        public void SpotterPacksSoldAsDlcStayLockedUntilUnlocked()
        {
            // Boot.Start clears singletons, including the DLC unlock manager, so an unlock from
            // another test can't show the Legend pack here.
            Boot.Start();
            SpotterBankInfo standard = new SpotterBankInfo { id = "", FriendlyName = "Announcer", IsDefault = true };
            SpotterBankInfo dlc = new SpotterBankInfo { id = "Legend", FriendlyName = "Legend", Bank = "Spotter_Legend", IsDLC = true, DLCUnlockKey = "legend_spotter" };
            DORNEMEXSpotterPlayer spotter = new DORNEMEXSpotterPlayer(new List<SpotterBankInfo> { standard, dlc });

            // The current spotter is reported by friendly name. It starts as the entry flagged
            // IsDefault, even though that entry's id is empty.
            Assert.Equal("Announcer", spotter.GetCurrentSpotter());
            Assert.Equal(new[] { "Announcer" }, spotter.GetAllSpotters());

            // The unlock key passed here must match the pack's DLCUnlockKey for the pack to appear
            // in the list.
            BaseSingleton<DLCUnlockManager>.Instance.SetUnlocked("Spotter", "legend_spotter");
            Assert.Equal(new[] { "Announcer", "Legend" }, spotter.GetAllSpotters());
            spotter.SetCurrentSpotter("Legend");
            Assert.Equal("Spotter_Legend", spotter.GetBankForCurrentSpotter());
            spotter.SetToDefault();
            Assert.Equal("Announcer", spotter.GetCurrentSpotter());
        }
    }
}

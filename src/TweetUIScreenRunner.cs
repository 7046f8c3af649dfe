/*
 * Presents queued career messages as coroutines. Each mentor message is marked viewed and any
 * attached video plays fullscreen; tweets are marked viewed and shown in one feed popup while a
 * save runs; career news is only marked viewed. DisplayMessages_CRT runs mentor messages and then
 * tweets under a screen darkener, and the two single-item entry points handle just the first
 * mentor message or news item.
 */
using DORNEMEX;
using DORNEMEX.AudioSystem;
using DORNEMEX.GameState;
using DORNEMEX.Types;
using DORNEMEX.UI.Attach;
using DORNEMEX.UI.Elements;
using DORNEMEX.UI.MachUI;
using DORNEMEX.UI.Screens.Popups.Career_TweetFeed_Popup;
using DORNEMEX.Utility;
using DORNEMEX.Utility.MemCard;
using System.Collections;
using System.Collections.Generic;
using System.IO;

public class TweetUIScreenRunner
{
    /// <summary>
    /// Nothing is displayed for news; each item is marked viewed and the list passed in is emptied.
    /// </summary>
    static IEnumerator show_news_messages(List<CareerNewsDisplayInfo> news_messages)
    {
        if (news_messages.Count > 0)
        {
            ICareerProgress progress = get_career_progress();

            for (int i = 0; i < news_messages.Count; i++)
            {
                progress.NotifyNewsViewed(news_messages[i]);
            }
            news_messages.Clear();
        }
       yield break;
    }

    static IEnumerator show_mentor_messages(List<TweetDisplayInfo> mentor_messages)
    {
        if (mentor_messages.Count > 0)
        {
            ICareerProgress career_progress = get_career_progress();

            for (int i = 0; i < mentor_messages.Count; i++)
            {
                career_progress.NotifyTweetViewed(mentor_messages[i]);

                // Viewing is recorded before the video check, so messages without a video still
                // count as viewed.
                var has_video = career_progress.CheckForVideo(mentor_messages[i].tweetId);

                if (!has_video)
                {
                    continue;
                }

                // Videos are looked up under the Tweets/ folder by the message's videoName.
                var video_path = Path.Combine("Tweets/", mentor_messages[i].videoName);

                // Policy's a terrible name for "release build, no unlocked", on dev this
                // will default true. For most intents and purposes is the lazy way to separate dev / build
                // configs for popups.
                bool video_is_skippable = !Policy.IsReleaseBuild();
                // Each video finishes playing before the next message is handled; release builds
                // play it without the skip flag.
                yield return BaseSingleton<MoviePlayer>.Instance.PlayFullscreenMovie(video_path,
                    video_is_skippable ? MoviePlayer.PlaybackFlags.ALLOW_SKIP : MoviePlayer.PlaybackFlags.NONE);
            }
            mentor_messages.Clear();
        }
    }

   static IEnumerator show_tweets(List<TweetDisplayInfo> tweet_messages)
   {
      if (tweet_messages.Count > 0)
      {
         var cp = get_career_progress();

         for (int i = 0; i < tweet_messages.Count; i++)
         {
            cp.NotifyTweetViewed(tweet_messages[i]);
         }

         var tweetFeedHandler = new Career_TweetFeed_PopupHandler(tweet_messages, is_last_popup: true);
         // The save coroutine from MemCardSystem is passed to DoScreen along with the feed popup.
         yield return MachUIWindowManager.DoScreen(tweetFeedHandler, MemCardSystem.Save());
      }
   }

   public static IEnumerator DisplayMessages_CRT()
   {
      List<TweetDisplayInfo> mentor_messages = new List<TweetDisplayInfo>();
      List<TweetDisplayInfo> tweet_messages = new List<TweetDisplayInfo>();

      ICareerProgress career_progress = get_career_progress();

      mentor_messages = career_progress.GetMentorMessages();
      tweet_messages = career_progress.GetTweets();

      // The flags are read before the show calls clear the lists, so the darkener pop at the end
      // still matches the push.
      bool should_show_mentor_messages = mentor_messages.Count > 0;
      bool should_show_tweets = tweet_messages.Count > 0;
      bool should_show_messages = should_show_tweets || should_show_mentor_messages;

      IUIAttachPoint ui_attach = UI_Attach.Instance;
      var screen_darkener = ui_attach.GetScreenDarkenerAttachPoint().GetComponent<MUI_ScreenDarkener>();

      if (should_show_messages)
      {
         // The darkener is pushed and popped with the same key, and only when there is something
         // to show.
         screen_darkener.PushDarkener("Messages");
      }

      if (should_show_mentor_messages)
      {
         yield return show_mentor_messages(mentor_messages);
      }

      if (tweet_messages.Count > 0)
      {
         yield return show_tweets(tweet_messages);
      }
      // The tweet event is cleared even when no messages were shown.
      TweetHelper.ClearEvent();

      if (should_show_messages)
      {
         screen_darkener.PopDarkener("Messages");
      }
   }

   public static IEnumerator DisplayMentorMessage_CRT()
   {
      var mentor_messages = new List<TweetDisplayInfo>();
      ICareerProgress career_progress = get_career_progress();
      mentor_messages = career_progress.GetMentorMessages();

      if (mentor_messages.Count > 0)
      {
         // GetRange copies only the first message, so the Clear in show_mentor_messages empties
         // this copy and not the list returned by career progress.
         mentor_messages = mentor_messages.GetRange(0, 1);
         yield return show_mentor_messages(mentor_messages);
      }
   }

   public static IEnumerator DisplayCareerNewsMessages_CRT()
   {
      var news_messages = new List<CareerNewsDisplayInfo>();
      ICareerProgress career_progress = get_career_progress();
      news_messages = career_progress.GetCareerNews();

      if (news_messages.Count > 0)
      {
         // As with mentor messages, only the first news item is handled, and the later Clear
         // affects just this one-item copy.
         news_messages = news_messages.GetRange(0, 1);
         yield return show_news_messages(news_messages);
      }
   }

   private static ICareerProgress get_career_progress()
	{
		var complete = GSProxy.gameState.GetCareerProgress ();
      
		return complete;
	}

}

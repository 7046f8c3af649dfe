namespace DORNEMEX
{
    /// <summary>
    /// One social feed or mentor message as the tweet screens show it. A message is known by its
    /// tweetId together with the persona who sent it; messageIndex tells apart messages of one
    /// sender and id.
    /// </summary>
    public class TweetDisplayInfo
    {
        public int tweetId;
        public PersonaId persona;
        public int messageIndex;
        public ConditionalMessageType type;
        public string message;

        /// <summary>
        /// True when the player may answer the message.
        /// </summary>
        public bool isInteractable;
        /// <summary>
        /// True for a hostile message, answered with the angry options.
        /// </summary>
        public bool isNegative;

        /// <summary>
        /// Clip file under Tweets/ for messages that come with a video.
        /// </summary>
        public string videoName;
        /// <summary>
        /// Set once the player has watched the clip; a message with a clip can be answered only
        /// after that.
        /// </summary>
        public bool hasSeenVideo;
    }
}

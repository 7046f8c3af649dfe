// Stand-in for the native voice chat library: who is talking in a lobby's voice chat. There is no
// voice chat here, so nobody ever is.
using System.Collections.Generic;

namespace CryptoDLL
{
    public class ChatActivity
    {
        /// <summary>
        /// The ids of the users talking now.
        /// </summary>
        public readonly List<string> talkingUserIds = new List<string>();
    }
}

/*
 * Named UI sound cues, indexed in declaration order. Values are implicit, so inserting a member
 * shifts every later one. Count (4) is an ordinary cue, not a tally. MAX comes last and equals 41,
 * the number of cues before it.
 */
namespace DORNEMEX.AudioSystem {

    public enum UISound {
        Action,
        AltAction,
        Back,
        Bonk,
        Count,
        GoalPassed,
        PageFlip,
        Pause,
        PopupPresent,
        PopupUnpresent,
        PositionIncrease,
        PresentBig,
        PresentLong,
        Present,
        Purchase,
        Select,
        Tadah,
        Unpause,
        Unpresent,
        Warning,
        AdvanceBlock,
        BlockAdvance,
        BlockAppear,
        BlockDisappear,
        EventAppear,
        OfferReceived,
        PageFlipLeft,
        PageFlipRight,
        PhoneRing,
        ScreenTransitionIn,
        ScreenTransitionOut,
        Tick,
        NewsTicker,
        CountFast,
        InRaceUI,
        PracticeGoalHit,
        Tiktok,
        TikTokEnd,
        PositionPoint,
        Uh_Oh_001,
        Cosmetic_Scanner_Pulse_001,
        /// <summary>
        /// Equals 41, one past Cosmetic_Scanner_Pulse_001 (40).
        /// </summary>
        MAX
    }
}

/*
 * Wraps one Platform value in an immutable object; isPC is true for WINDOWS and STEAM, and
 * isEnhanced stays false unless a subclass overrides it.
 */
namespace DORNEMEX {
    public class PlatformType {
        public enum Platform {
            WINDOWS = 0,
            STEAM = 1,
            XBOXONE = 2,
            PS4 = 3
        } 

        public readonly Platform platform;

        public PlatformType(Platform p) {			
            platform = p;
        }

        public bool isPC         { get { return (platform == Platform.WINDOWS) || (platform == Platform.STEAM); } }
        public virtual bool isEnhanced   { get { return false; } }
    }
}

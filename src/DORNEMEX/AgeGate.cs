/*
 * Checks whether a birthday is at least 21 years before the current local date, comparing the year
 * first, then the month, then the day.
 */
using System;

namespace DORNEMEX {
    public static class AgeGate {
        const int VALID_AGE = 21;

        public static bool IsValidAge(DateTime birthday) {
            var now = DateTime.Now;

            // For example, a birthday exactly 21 years before today passes through the day check,
            // while one a day later fails.
            if (now.Year - birthday.Year > VALID_AGE) {
                return true;
            }

            if (now.Year - birthday.Year == VALID_AGE) {
                if (now.Month > birthday.Month) {
                    return true;
                }

                if (now.Month == birthday.Month) {
                    return now.Day >= birthday.Day;
                }
            }

            return false;
        }

        public static int GetValidAge() {
            return VALID_AGE;
        }

        public static DateTime GetDefaultBirthday() {
            return DateTime.Now;
        }
    }
}

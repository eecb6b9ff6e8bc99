/*
 * Declares a fixed set of named narration kinds as enum values.
 */
using Microsoft.Xna.Framework.Audio;

namespace Bible_Trivia_AE {
    /// <summary>
    /// Values number from zero in declaration order, so intro is 0 and p4 is 12.
    /// </summary>
    public enum NarrationType { intro, everyonePlays, hurryUp, haveAllDay, partWaiting, specWaiting, SecondComing, whistle, pressA, p1, p2, p3, p4 };
}

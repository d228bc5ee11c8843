using UnityEngine;

namespace ChartboostSDK
{
    /// <summary>
    /// Values are explicit and start at 1, so no member equals 0.
    /// </summary>
    public enum CBLevelType
    {
        /// Highest level, completion, or wave achieved by the user.
        HIGHEST_LEVEL_REACHED = 1,
        /// Descriptive name for a sequential level containing a back button
        CURRENT_AREA = 2,
        /// Character level achieved by the user.
        CHARACTER_LEVEL = 3,
        /// Any other type of level whose completion or achievement level is a sequential scale.
        OTHER_SEQUENTIAL = 4,
        /// Descriptive name for a nonsequential level containing a restart button.
        OTHER_NONSEQUENTIAL = 5
    }

    /// <summary>
    /// No explicit values, so these are 0, 1 and 2 in declaration order.
    /// </summary>
    public enum CBStatusBarBehavior
    {
        Ignore,
        RespectButtons,
        Respect
    }

    /// <summary>
    /// Values follow declaration order from UriInvalid at 0, so reordering changes them.
    /// </summary>
    public enum CBClickError
    {
        /// An error inside the SDK occurred when trying to process the click.
        UriInvalid,
        /// We received an unrecognized URI from the server.
        UriUnrecognized,
        /// Age Gate != nil && didConfirm == false, do not attempt to handle URI.
        AgeGateFailure,
        /// An error inside the SDK occurred when trying to process the click.
        Internal
    }
}

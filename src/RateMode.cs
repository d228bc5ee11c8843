/*
 * Four-value enum numbered zero to three; NONE is the default.
 */
using UnityEngine;

public enum RateMode
{
    NONE,
    COMMON,
    BONUS,
    COMMON_NO_FIVE_STAR,
}

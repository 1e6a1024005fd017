/*
 * Log levels in rising order, from verbose at 0 up to error at 3.
 */
using UnityEngine;


public enum GPLogLevel {

    VERBOSE = 0,
    INFO = 1,
    WARNING = 2,
    ERROR = 3
}

/*
 * Reliable and unreliable package kinds with explicit values 0 and 1.
 */
using UnityEngine;

public enum GP_RTM_PackageType  {
    RELIABLE = 0,
    UNRELIABLE = 1
}

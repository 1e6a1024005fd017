/*
 * Two message kinds, reliable (0) and unreliable (1), numbered implicitly.
 */
using UnityEngine;

public enum GP_RTM_MessageType {
   Reliable,
   Unreliable
}

/*
 * Six dialog outcomes, numbered implicitly from zero in declaration order.
 */
using UnityEngine;

public enum AndroidDialogResult {
   YES,
   NO,
   RATED,
   REMIND,
   DECLINED,
   CLOSED
}

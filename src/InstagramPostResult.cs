/*
 * Post outcomes, with RESULT_OK as 0 and four failure reasons after it.
 */
using UnityEngine;

public enum InstagramPostResult {
   RESULT_OK,
   NO_APPLICATION_INSTALLED,
   USER_CANCELLED,
   SYSTEM_VERSION_ERROR,
   INTERNAL_EXCEPTION
}

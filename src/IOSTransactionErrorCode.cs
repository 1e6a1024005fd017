/*
 * Six transaction error codes numbered implicitly from zero, with the unknown code first.
 */
using UnityEngine;


public enum IOSTransactionErrorCode {
   SKErrorUnknown,
   SKErrorClientInvalid,
   SKErrorPaymentCancelled,
   SKErrorPaymentInvalid,
   SKErrorPaymentNotAllowed,
   SKErrorStoreProductNotAvailable
}

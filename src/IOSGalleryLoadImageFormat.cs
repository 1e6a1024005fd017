/*
 * Image formats for gallery loading: PNG is 0 and JPEG is 1.
 */
using UnityEngine;

public enum IOSGalleryLoadImageFormat {
   PNG,
   JPEG
}

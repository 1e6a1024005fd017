/*
 * Two camera capture kinds, thumbnail (0) and full-size photo (1).
 */
using UnityEngine;

public enum AN_CameraCaptureType {

	Thumbnail,
	FullSizePhoto

}

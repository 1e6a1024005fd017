// Defines the various types of button annotations
public enum AN_PlusBtnAnnotation
{
	/// <summary>
	/// Implicit values 0 to 2 follow declaration order, so keep it.
	/// </summary>
	ANNOTATION_NONE,        // No annotation
	ANNOTATION_BUBBLE,      // Includes the bubble component in the annotation
	ANNOTATION_INLINE       // Includes the +1 count in the annotation
}

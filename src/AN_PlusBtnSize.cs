// Defines the various button sizes
public enum AN_PlusBtnSize
{
	/// <summary>
	/// Implicit values 0 to 3 follow declaration order, so keep it.
	/// </summary>
	SIZE_SMALL,         // Small +1 button
	SIZE_MEDIUM,        // Medium +1 button
	SIZE_TALL,          // Tall +1 button (only supported in inline mode)
	SIZE_STANDARD       // Standard +1 button
}

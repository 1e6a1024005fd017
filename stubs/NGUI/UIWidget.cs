// Stand-in for NGUI's widgets: UIWidget (alpha, depth), UILabel (text) and UITexture.
// Nothing is drawn; the values are kept for the scripts and the start's screen print.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public float alpha = 1f;
	public int depth;
}

public class UILabel : UIWidget
{
	public string text;
}

public class UITexture : UIWidget
{
}

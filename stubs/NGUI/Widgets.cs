// Stand-in for the NGUI widget library: widgets hold the values the game sets (text, font, colour,
// sprite, slider value, texture material); nothing is drawn.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public Color color = Color.white;

	// Pixel-perfect sizing is a matter of drawing, which the stand-in does not do.
	public void MakePixelPerfect() { }
}

public class UILabel : UIWidget
{
	public string text = "";
	public UIFont font;
}

public class UISprite : UIWidget
{
	public UIAtlas atlas;
	public string spriteName;
}

public class UISlicedSprite : UISprite
{
}

public class UITexture : UIWidget
{
	public Material material;
}

public class UISlider : MonoBehaviour
{
	public float sliderValue;
}

public class UIFont : MonoBehaviour
{
}

public class UIAtlas : MonoBehaviour
{
}

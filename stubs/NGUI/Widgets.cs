// Stand-in for NGUI 3.x widgets (UIWidget, UILabel, UISprite, UI2DSprite, UITexture, UI2DSpriteAnimation); nothing is drawn.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public Color color = new Color(1f, 1f, 1f, 1f);
	public int depth;
	public int width = 100;
	public int height = 100;

	public float alpha
	{
		get { return color.a; }
		set { color.a = value; }
	}
}

public class UILabel : UIWidget
{
	public string text = "";
}

public class UISprite : UIWidget
{
	public string spriteName = "";
}

public class UI2DSprite : UIWidget
{
	public Sprite sprite2D;
}

public class UITexture : UIWidget
{
	public Texture mainTexture;
}

// While enabled, steps the UI2DSprite on the same object through the frames.
public class UI2DSpriteAnimation : MonoBehaviour
{
	public Sprite[] frames;
	public int framerate = 20;
	public bool loop = true;

	int mIndex;
	float mElapsed;

	// Each time it is enabled it plays from the first frame.
	void OnEnable()
	{
		mIndex = 0;
		mElapsed = 0f;
	}

	void Update()
	{
		if (frames == null || frames.Length == 0 || framerate <= 0)
			return;
		UI2DSprite sprite = GetComponent<UI2DSprite>();
		if (sprite == null)
			return;

		mElapsed += UITweener.FrameDelta(true);
		float step = 1f / framerate;
		while (mElapsed >= step)
		{
			mElapsed -= step;
			if (mIndex + 1 < frames.Length)
				mIndex++;
			else if (loop)
				mIndex = 0;
			else
			{
				mElapsed = 0f;
				enabled = false;
				break;
			}
		}
		if (mIndex >= frames.Length)
			mIndex = 0;
		sprite.sprite2D = frames[mIndex];
	}
}

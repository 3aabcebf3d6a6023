// Stand-in for NGUI: UISpriteAnimation, steps the UISprite's spriteName through namePrefix + 0 .. frames-1 at framesPerSecond (unscaled time).
using UnityEngine;

public class UISpriteAnimation : MonoBehaviour
{
	public int framesPerSecond = 30;
	public string namePrefix = "";
	public bool loop = true;
	/// <summary>How many frames the animation has (the atlas holding their names is not modelled).</summary>
	public int frames = 1;

	UISprite mSprite;
	float mDelta;
	int mIndex;
	bool mActive = true;

	public bool isPlaying { get { return mActive; } }

	protected virtual void Start() { mSprite = GetComponent<UISprite>(); }

	protected virtual void Update()
	{
		if (!mActive || framesPerSecond <= 0) return;
		mDelta += Mathf.Min(1f, Time.unscaledDeltaTime);
		float rate = 1f / framesPerSecond;
		while (mActive && rate < mDelta)
		{
			mDelta -= rate;
			if (++mIndex >= Mathf.Max(1, frames))
			{
				mIndex = 0;
				mActive = loop;
			}
			if (mActive) ShowFrame();
		}
	}

	void ShowFrame()
	{
		if (mSprite == null) mSprite = GetComponent<UISprite>();
		if (mSprite != null) mSprite.spriteName = namePrefix + mIndex;
	}

	public void Play() { mActive = true; }
	public void Pause() { mActive = false; }

	public void ResetToBeginning()
	{
		mActive = true;
		mIndex = 0;
		mDelta = 0f;
		ShowFrame();
	}
}

/*
 * Pulses the alpha of a UI sprite. Each unpaused frame it takes the sine of a phase that grows by
 * a fixed step, and reset starts the phase again from zero with the step worked out anew from
 * animationTime.
 */
using UnityEngine;

public class GoSignEffectShine : GoSignEffectBase
{
	public UISprite	animationObject;				//アニメーション用オブジェクト

	private float	alphaValue;						//α値

	private float	alphaPower;						//α値増加変数
	private float	alphaSpeed;						//α値増加変数

    private Color tempColor;



	/// <summary>
	/// 初期化処理
	/// </summary>
	private void Awake()
	{
		onAwake();
	}

	/// <summary>
	/// 更新処理の前に行う初期化処理
	/// </summary>
	private void Start()
	{
		onStart();		

		alphaValue			= 0;
		alphaPower			= 0;
		// The phase step is added once per frame, not once per second. With animationTime 2 the
		// phase grows by 0.5 radians each frame.
		alphaSpeed			= 1.0f / animationTime;
	}

	/// <summary>
	/// 更新処理
	/// </summary>
	private void Update()
	{
		if(!isPause){
			alphaValue = Mathf.Sin(alphaPower);
			alphaPower += alphaSpeed;

            tempColor = animationObject.color;
            // Abs turns the negative half of the sine into a second pulse, so alpha stays between
            // 0 and 0.7 and peaks twice per 2π of phase.
            tempColor.a = Mathf.Abs(alphaValue) * 0.7f;
            animationObject.color = tempColor;
        }
	}

	/// <summary>
	/// リセット処理
	/// </summary>
	public override void reset()
	{
		base.reset();

		alphaValue			= 0;
		alphaPower			= 0;
		alphaSpeed			= 1.0f / animationTime;
	}
}

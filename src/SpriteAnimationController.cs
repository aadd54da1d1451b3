/*
 * Drives the UISpriteAnimation on the same object, starting, pausing, resuming and stopping it by
 * changing its framesPerSecond while keeping the rate to restore in mAnimationFPS. Awake either
 * marks the animation started or stops it, depending on animAutoRun; Update fires AnimationOver
 * once when AnimOverCheck is set and playback has ended; DelayDisappear fades the UISprite out and
 * then hides the parent object.
 */
using UnityEngine;
using System;

[RequireComponent(typeof(UISpriteAnimation))]
[ExecuteInEditMode]
public class SpriteAnimationController : MonoBehaviour {
	
	#region 属性 Property

	#region 序列化属性

	[SerializeField]
	private bool animAutoRun = true;
	/// <summary>
	/// Only read in Awake; changing it later neither starts nor stops anything.
	/// </summary>
	public bool AnimAutoRun{
		get{ return animAutoRun;}set{animAutoRun = value;}
	}
	[SerializeField]
	private bool animOverCheck;
	/// <summary>
	/// Set true to get one AnimationOver call; Update clears it after firing, so it must be set
	/// again for the next one.
	/// </summary>
	public bool AnimOverCheck{
		get{ return animOverCheck;}set{animOverCheck = value;}
	}
	#endregion

	#region 动画帧数

	public int AnimFrameCnt{
		get{
			if(mSpriteAnimation == null){
				mSpriteAnimation = this.GetComponent<UISpriteAnimation>();
			}
			// The component is fetched here on demand, so the count works even before anything
			// else has cached it.
			return mSpriteAnimation.frames;
		}
	}
	#endregion

	#endregion

	#region 变量 Variable
	
	private UISpriteAnimation mSpriteAnimation;
	/// <summary>
	/// The rate to restore on start or resume, since pausing and stopping zero the component's own
	/// framesPerSecond.
	/// </summary>
	private int mAnimationFPS;
	private bool mHadStarted;
	private UISprite mSprite;
	
	#endregion

	#region 协议 Delegate
	
	public Action AnimationOver;
	#endregion

	#region 方法 Method

	#region 生命周期

	void Awake () {
		this.runAnimationWhenStart();
	}
	
	void Start(){
		// Fetched in Start, so DelayDisappear relies on Start having run first.
		mSprite = transform.GetComponent<UISprite>();
	}
	
	void Update () {
		//检测动画是否播放完
		if(animOverCheck && this.IsAnimationOver()){
			animOverCheck = false;
			if(AnimationOver != null){
				AnimationOver();
			}
		}
	}

	void OnDestroy(){
		this.CancelInvoke ();
	}
	#endregion

	#region Logic

	/// <summary>
	/// 获取UISpriteAnimation编组件
	/// </summary>
	private void getSpriteAnimation()
	{
		if(mSpriteAnimation == null){
			mSpriteAnimation = this.GetComponent<UISpriteAnimation>();
		}
		// When StopAnimation triggers this fetch, the rate is copied before it is zeroed. Example:
		// rate 12 with AnimAutoRun off: Awake stores 12 then sets 0, and StartAnimation sets 12
		// again.
		mAnimationFPS = mSpriteAnimation.framesPerSecond;
	}

	/// <summary>
	/// 开始时是否执行动画
	/// </summary>
	private void runAnimationWhenStart()
	{
		if(animAutoRun){
			getSpriteAnimation();
			mHadStarted = true;
		}else{
			StopAnimation();
		}
	}
	#endregion

	#region 控制特效
	/// <summary>
	/// 延迟消失
	/// </summary>
	public void DelayDisappear(){
		// Each DissolveEnemy call lowers alpha by 0.01, so a full fade from 1 takes about 100
		// calls.
		this.InvokeRepeating ("DissolveEnemy", 0.001f, 0.001f);
	}
	/// <summary>
	/// 溶解Enemy
	/// </summary>
	private void  DissolveEnemy(){
		mSprite.alpha -= 0.01f;
		if(mSprite.alpha <= 0){
			DisappearEnemy();
		}
	}
	/// <summary>
	/// 消失敌人
	/// </summary>
	private void DisappearEnemy(){
		transform.parent.gameObject.SetActive(false);
		StopAnimation();
		this.CancelInvoke ("DissolveEnemy");
		// Alpha is reset after hiding so the object shows at full opacity when it is reactivated.
		mSprite.alpha = 1;
	}
	/// <summary>
	/// 开始动画
	/// </summary>
	public void StartAnimation()
	{
		if(!mHadStarted){
			if(mSpriteAnimation == null){
				getSpriteAnimation();
			}
			
			mSpriteAnimation.Reset();
			mSpriteAnimation.framesPerSecond = mAnimationFPS;
			mHadStarted = true;
		}
	}
	/// <summary>
	/// 暂停动画
	/// </summary>
	public void PauseAnimation()
	{
		if(mHadStarted){
			if(mSpriteAnimation == null){
				getSpriteAnimation();
			}
			// The rate is saved only when nonzero, so a second pause in a row keeps the saved
			// rate. Example: at 12 fps, pause saves 12 and sets 0; pausing again sees 0 and keeps
			// 12; resume sets 12.
			if(mAnimationFPS != mSpriteAnimation.framesPerSecond && mSpriteAnimation.framesPerSecond != 0){
				mAnimationFPS = mSpriteAnimation.framesPerSecond;
			}
			mSpriteAnimation.framesPerSecond = 0;
		}
	}
	/// <summary>
	/// 恢复播放
	/// </summary>
	public void ResumeAnimation()
	{
		if(mHadStarted){
			if(mSpriteAnimation == null){
				getSpriteAnimation();
			}
			mSpriteAnimation.framesPerSecond = mAnimationFPS;
		}
	}
	/// <summary>
	/// 停止动画
	/// </summary>
	public void StopAnimation()
	{
		if(mSpriteAnimation == null){
			getSpriteAnimation();
		}
		mSpriteAnimation.Reset();
		mSpriteAnimation.framesPerSecond = 0;
		mHadStarted = false;
	}
	/// <summary>
	/// 判断动画是否结束播放
	/// </summary>
	/// <returns>动画播放完返回true</returns>
	public bool IsAnimationOver()
	{
		bool hadAnimationOver = false;
		// A saved rate of zero or less counts as finished at once, so AnimationOver fires on the
		// first checked Update.
		if(mAnimationFPS > 0){
			hadAnimationOver = !mSpriteAnimation.isPlaying;
		}else{
			hadAnimationOver = true;
		}
		return hadAnimationOver;
	}

	#endregion
	
	#endregion
}

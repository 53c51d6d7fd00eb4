/*
 * Eases a zoom value toward a target and sends it each frame as an "OnZoom" message. With Enable
 * set and two touches, the change in finger distance moves the target, and flickRotation is
 * disabled while pinching. StartAnimation sets the target to ZoomMax and lowers it until a touch
 * stops it; SetZoom clamps every target.
 */
using UnityEngine;

public class PinchZoom : MonoBehaviour
{
	public bool Enable;
	public float AnimationDuration = 1.0f;

	public float ZoomDefault;
	public float ZoomMin;
	public float ZoomMax;
	public float ZoomSpeed;
	public float ZoomRate;

	public bool AnimationZoom;

	public FlickRotation flickRotation;

	private bool mIsTouch;
	private float mPreviousLength;
	private float mTarget;
	private float mCurrent;

	/// <summary>
	/// 寄せ・引きを終了する.
	/// </summary>
	public void Stop()
	{
		mTarget = mCurrent;
	}
	
	public void StartAnimation()
	{
		AnimationZoom = true;
		SetZoom( ZoomMax );		
	}

	public void SetZoom( float iZoom )
	{
		mTarget = Mathf.Clamp( iZoom, ZoomMin, ZoomMax );
	}
	
	void Awake()
	{
		mIsTouch = false;
		mPreviousLength = 0.0f;

		mTarget = ZoomDefault;
		mCurrent = ZoomDefault;
	}
	
	void Update()
	{
		if( Enable && ( 2 == Input.touchCount ) )
		{
			Vector2 vTouch0 = Input.GetTouch(0).position;
			Vector2 vTouch1 = Input.GetTouch(1).position;
			
			
			float length = ( vTouch0 - vTouch1 ).magnitude;
			if( mIsTouch )
			{
				// Fingers moving 20 pixels apart at a ZoomSpeed of 0.01 lower the target by 0.2.
				SetZoom( mTarget + (mPreviousLength - length) * ZoomSpeed );
			}
			mPreviousLength = length;
			mIsTouch = true;
		}
		else
		{
			mIsTouch = false;
		}
		
		if( Input.touchCount > 0 ) {
			AnimationZoom = false;
		}
		
		if( mIsTouch ) {
			flickRotation.enabled=false;
		} else {
			flickRotation.enabled=true;
		}
		if( AnimationZoom ) {
			// Goes from ZoomMax to ZoomMin over AnimationDuration seconds; after that, clamping
			// holds it at ZoomMin.
			mTarget -= ( ZoomMax-ZoomMin )/AnimationDuration * Time.deltaTime;
			SetZoom( mTarget );
		}
		
		mCurrent = Common.RateMoveValue( mCurrent, mTarget, ZoomRate, 0.0f );
		
		SendMessage( "OnZoom", mCurrent );
	}
}

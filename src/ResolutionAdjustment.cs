/*
 * Maps coordinates between a 480x800 design space and the real screen. CalculateScreenRate stores
 * scale factors in static fields, at most once per frame. Convert scales design values to the
 * screen, and Reverse scales screen values back. The getters and both conversions read whatever
 * was stored last, so CalculateScreenRate must run first or the initial 1,1 factors apply.
 */
using UnityEngine;

public class ResolutionAdjustment{
	public const float WIDTH = 480.0f;
	public const float HEIGHT = 800.0f;
	
	/// <summary>
	/// Frame stamp of the last calculation; -1 means it has never run.
	/// </summary>
	static int mCalclationFrame = -1;	//	何度も計算しないチェック
	static Vector2 mAdjustmentRate = new Vector2( 1.0f , 1.0f );		//	解像度の変更比率
	static Vector2 mAdjustmentRateReverce = new Vector2( 1.0f , 1.0f );		//	解像度の変更比率 戻す
	static Vector2 mAspectRate = new Vector2( 1.0f , 1.0f );

	public static void	CalculateScreenRate()
	{
		if( Time.frameCount == mCalclationFrame ){ return; }
		// Example: a 320x480 screen gives 0.667 and 0.6. A 720x1280 screen gives 1.5 and 1.6,
		// which the clamps below cut to 1 so Convert never enlarges.
		mAdjustmentRate.x = Screen.width / WIDTH;
		mAdjustmentRate.y = Screen.height / HEIGHT;

		if(mAdjustmentRate.x > 1.0f){
			mAdjustmentRate.x = 1.0f;
		}
		if(mAdjustmentRate.y > 1.0f){
			mAdjustmentRate.y = 1.0f;
		}
			
		
		// The longer axis gets the short/long ratio; for example, 800x480 gives x = 0.6, y = 1.
		if( Screen.width > Screen.height  ){
			mAspectRate.x = (float)Screen.height/ (float)Screen.width;
			mAspectRate.y = 1.0f;
		}else{
			mAspectRate.x = 1.0f;
			mAspectRate.y = (float)Screen.width/ (float)Screen.height;
		}
		
		// Unclamped, so on 720x1280 these are 0.667 and 0.625. There Reverse shrinks values even
		// though Convert left them at scale 1.
		mAdjustmentRateReverce.x = WIDTH / Screen.width;
		mAdjustmentRateReverce.y = HEIGHT / Screen.height;
		mCalclationFrame = Time.frameCount;
	}

	public static Vector2	GetScreenRate()
	{
		return mAdjustmentRate;
	}
	
	public static Vector2	GetAspectRate()
	{
		return mAspectRate;
	}
	
	public static float	GetScreenRateFloat()
	{
		// Read live from Screen, independent of the cached frame.
		return (float)Screen.height/ (float)Screen.width;
	}
	
	//	座標を変換
	public static Vector2	Convert( Vector2 iPosition )
	{
		// Vector2 and Rect are structs, so the caller's value is unchanged and the scaled copy is
		// returned.
		iPosition.x *= mAdjustmentRate.x;
		iPosition.y *= mAdjustmentRate.y;
		return iPosition;
	}
	
	//	座標を変換
	public static Vector2	Reverse( Vector2 iPosition )
	{
		iPosition.x	*= mAdjustmentRateReverce.x;
		iPosition.y	*= mAdjustmentRateReverce.y;
		return iPosition;
	}
	//	Rectを変換
	public static Rect	Convert( Rect iRect )
	{
		iRect.x *= mAdjustmentRate.x;
		iRect.y *= mAdjustmentRate.y;
		iRect.width *= mAdjustmentRate.x;
		iRect.height *= mAdjustmentRate.y;
		return iRect;
	}
	public static Rect	Reverse( Rect iRect )
	{
		iRect.x *= mAdjustmentRateReverce.x;
		iRect.y *= mAdjustmentRateReverce.y;
		iRect.width *= mAdjustmentRateReverce.x;
		iRect.height *= mAdjustmentRateReverce.y;
		return iRect;
	}
}

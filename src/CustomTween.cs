/*
 * Wraps iTween calls: each method packs its parameters into a Hashtable of iTween argument keys,
 * picks the iTween function from a tween-type string, and starts it on objToTween. The bool result
 * says whether the string matched a known type. For unmatched strings, the move/scale/rotate and
 * color methods still start a MoveTo or ColorTo, while the fade method starts nothing. Completion
 * messages are sent by name to oncompletetarget, which defaults to this component's own
 * GameObject, where the empty OnCompleteTween takes the default callback.
 */
using UnityEngine;
using System.Collections;

public class CustomTween : MonoBehaviour{

	/// <summary>
	/// Loops with loopType (ping-pong by default) and sets ignoretimescale true, so it runs on real
	/// time even when Time.timeScale is zero. OnCompleteMethod comes before isLocal here but after
	/// it in CustomTweenType, so positional callers must follow each method's own order.
	/// </summary>
	internal bool CustomPingPongTweenType(string tweenType="MoveTo", GameObject objToTween=null, float customX=1,float customY=1, float customZ=0.01f, float customTime=1, iTween.EaseType easeType=iTween.EaseType.linear, string OnCompleteMethod="OnCompleteTween", GameObject onCompleteTarget=null, bool isLocal=false, iTween.LoopType loopType=iTween.LoopType.pingPong){
		Hashtable arguments = new Hashtable();
		arguments.Add("x",customX);
		arguments.Add("y",customY);
		arguments.Add("z",customZ);
		
		arguments.Add("time",customTime);
		arguments.Add("ignoretimescale",true);
		arguments.Add("easetype",easeType);
		arguments.Add("islocal",isLocal);
		arguments.Add("looptype",loopType);
		arguments.Add("oncomplete",OnCompleteMethod);
		// A null target sends the oncomplete message to this component's GameObject, so the
		// default name reaches OnCompleteTween below.
		if(onCompleteTarget==null)
			arguments.Add("oncompletetarget",gameObject);
		else
			arguments.Add("oncompletetarget",onCompleteTarget);
		if(tweenType=="MoveTo"){
			iTween.MoveTo(objToTween, arguments);
			return true;
		}
		
		if(tweenType=="ScaleTo"){
			iTween.ScaleTo(objToTween, arguments);
			return true;
		}
		
		if(tweenType=="MoveFrom"){
			iTween.MoveFrom(objToTween, arguments);
			return true;
		}
		
		if(tweenType=="ScaleFrom"){
			iTween.ScaleFrom(objToTween, arguments);			
			return true;
		}
		
		if(tweenType=="RotateTo"){
			iTween.RotateTo(objToTween, arguments);			
			return true;
		}
		
		if(tweenType=="RotateFrom"){
			iTween.RotateFrom(objToTween, arguments);
			return true;
		}

		if(tweenType=="RotateBy"){
			iTween.RotateBy(objToTween, arguments);
			return true;
		}
		
		else{
			// Any other string still starts a MoveTo with the same arguments, but returns false.
			iTween.MoveTo(objToTween, arguments);
			return false;
		}
	}

	/// <summary>
	/// One-shot variant: it has no looptype, and ignoretimescale is false, so it follows
	/// Time.timeScale. It also adds a start delay in seconds and an iTween name. ExplosionManager
	/// calls it with only a position, for example z -60, so time 1, linear easing and world space
	/// apply.
	/// </summary>
	internal bool CustomTweenType(string tweenType="MoveTo", GameObject objToTween=null, float customX=1,float customY=1, float customZ=0.01f, float customTime=1, iTween.EaseType easeType=iTween.EaseType.linear,bool isLocal=false, string OnCompleteMethod="OnCompleteTween", GameObject onCompleteTarget=null, float customTweenDelay=0f, string customTweenName=""){
		Hashtable arguments = new Hashtable();
		arguments.Add("x",customX);
		arguments.Add("y",customY);
		arguments.Add("z",customZ);
		
		arguments.Add("time",customTime);
		arguments.Add("ignoretimescale",false);
		arguments.Add("delay",customTweenDelay);
		arguments.Add("name",customTweenName);
		arguments.Add("easetype",easeType);
		arguments.Add("islocal",isLocal);
		arguments.Add("oncomplete",OnCompleteMethod);
		if(onCompleteTarget==null)
			arguments.Add("oncompletetarget",gameObject);
		else
			arguments.Add("oncompletetarget",onCompleteTarget);
		if(tweenType=="MoveTo"){
			iTween.MoveTo(objToTween, arguments);
			return true;
		}
		
		if(tweenType=="ScaleTo"){
			iTween.ScaleTo(objToTween, arguments);
			return true;
		}
		
		if(tweenType=="MoveFrom"){
			iTween.MoveFrom(objToTween, arguments);
			return true;
		}
		
		if(tweenType=="ScaleFrom"){
			iTween.ScaleFrom(objToTween, arguments);			
			return true;
		}
		
		if(tweenType=="RotateTo"){
			iTween.RotateTo(objToTween, arguments);			
			return true;
		}
		
		if(tweenType=="RotateFrom"){
			iTween.RotateFrom(objToTween, arguments);
			return true;
		}

		if(tweenType=="RotateBy"){
			iTween.RotateBy(objToTween, arguments);
			return true;
		}
		else{
			iTween.MoveTo(objToTween, arguments);
			return false;
		}
	}	
	/// <summary>
	/// Moves the object through one or more points on real time. Easing is a string here rather
	/// than the enum, and the callback target is always this GameObject.
	/// </summary>
	internal void CustomMoveTo(Vector3[] customPath, GameObject objToTween=null, float customTime=1, string easeType="linear", string OnCompleteMethod="OnCompleteTween") {
		Hashtable arguments = new Hashtable ();
		
		// A single point becomes a plain position target. Two or more points go in as an iTween
		// path, which the object follows through each point in order.
		if (customPath.Length == 1) {
			arguments.Add ("position", customPath[0]);
		} else {
			arguments.Add ("path", customPath);
		}
		arguments.Add("time",customTime);
		arguments.Add("ignoretimescale",true);
		arguments.Add("easetype",easeType);
		arguments.Add("oncomplete",OnCompleteMethod);
		arguments.Add("oncompletetarget",gameObject);
		iTween.MoveTo(objToTween, arguments);
	}
	
	/// <summary>
	/// Recognizes only FadeTo and FadeFrom. customTweenDelay and customTweenName map to iTween's
	/// delay and name keys.
	/// </summary>
	internal bool CustomFadeType(string tweenType = "FadeTo",GameObject objToTween=null, float customAlpha=1, float customTime=1, string easeType="linear", string OnCompleteMethod="OnCompleteTween", float customTweenDelay=0f, string customTweenName=""){

		Hashtable arguments = new Hashtable();
		arguments.Add("alpha",customAlpha);
		arguments.Add("time",customTime);
		arguments.Add("ignoretimescale",true);
		arguments.Add("delay",customTweenDelay);
		arguments.Add("name",customTweenName);
		arguments.Add("easetype",easeType);
		arguments.Add("oncomplete",OnCompleteMethod);
		arguments.Add("oncompletetarget",gameObject);
		if(tweenType=="FadeTo"){
			iTween.FadeTo(objToTween, arguments);
			return true;
		}
		
		if(tweenType=="FadeFrom"){
			iTween.FadeFrom(objToTween, arguments);
			return true;
		}
		return false;
	}

//methods for color tweening
	internal bool CustomColorTween(Color customColor, string tweenType = "ColorTo",GameObject objToTween =null, float customTime=1, string easeType = "linear", string OnCompleteMethod="OnCompleteColorTween", string name="") {
		
		Hashtable arguments = new Hashtable ();
		arguments.Add ("color", customColor);
		arguments.Add ("time", customTime);
		// Every color tween waits a fixed 0.05 s before starting. Its default callback name,
		// OnCompleteColorTween, is looked up on this GameObject.
		arguments.Add ("delay", 0.05f);
		arguments.Add ("ignoretimescale", true);
		arguments.Add ("easetype", easeType);
		arguments.Add ("oncomplete", OnCompleteMethod); 	
		arguments.Add ("oncompletetarget", gameObject);
		arguments.Add ("name",name);

		if (tweenType == "ColorTo") {
			iTween.ColorTo (objToTween, arguments);				  
			return true;
		} 

		if (tweenType == "ColorFrom") {
			iTween.ColorFrom (objToTween, arguments);
			return true;
		}
		else
		{
			iTween.ColorTo (objToTween, arguments);
			return false;
		}

	}

	/// <summary>
	/// Default oncomplete receiver. It is empty, so tweens started with the default method name end
	/// with no further action.
	/// </summary>
	private void OnCompleteTween(){
	}

}

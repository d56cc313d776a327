/*
 * Keeps UI Text appearance in shared ScriptableObject styles. TextStyle holds font, size, colour,
 * alignment and optional shadow and outline settings. TextStyleApply copies a style onto the Text
 * on its own GameObject. Assigning textStyle moves the OnChange subscription from the old style to
 * the new one and applies at once, so invoking a style's OnChange makes every subscribed component
 * reapply. OnEnable assigns default_value only if no style has been set yet, so one set from code
 * before enabling is kept.
 */
using UnityEngine;

public class TextStyle : ScriptableObject {
	/// <summary>
	/// Starting with an empty delegate lets the style invoke OnChange with no subscribers.
	/// </summary>
	public System.Action OnChange = ()=>{};
	[Header("Font")]
	public Font font;
	public int fontSize = 24;
	public FontStyle fontStyle;
	public Color textColor = Color.white;
	public TextAnchor textAnchor;
	
	[Header("Shadow")]
	public bool enableShadow;
	public Color shadowColor = new Color(0, 0, 0, 0.5f);
	public float shadowDistanceX = 1, shadowDistanceY = -1;
	
	[Header("Outline")]
	public bool enableOutline;
	public Color outlineColor = new Color(0, 0, 0, 0.5f);
	public float outlineDistanceX = 1, outlineDistanceY = -1;
}

[ExecuteInEditMode]
public class TextStyleApply : MonoBehaviour {
	public TextStyle textStyle{
		get{
			return ex_value;
		}
		set{
			affected = true;
			if(ex_value != null)
				ex_value.OnChange -= changed;
			apply(value);
			ex_value = value;
			if(value != null) {
				// A style whose OnChange was set to null gets the handler assigned, not combined.
				if(value.OnChange == null)
				value.OnChange = changed;
				else value.OnChange += changed; 
			}
		}
	}

	void changed(){
		apply(textStyle);
	}
	
	public TextStyle default_value;
	TextStyle ex_value;
	private bool affected;
	
	public bool overrideAlign = true, overrideFontSize = true;
	
	void OnEnable(){
		if(!affected)
			textStyle = default_value;
	}
	
	UnityEngine.UI.Text text_;
	public UnityEngine.UI.Text text {
		get {
			// The cached Text is fetched again when it is missing or belongs to another
			// GameObject.
			if(! text_ || text_.gameObject != this.gameObject) {
				text_ = GetComponent<UnityEngine.UI.Text>();
			}
			return text_;
		}
	}

	public void apply(TextStyle textStyle){
		// This is false once the component is destroyed but a style still calls it.
		if(!this)return;
		// A style without a font is ignored completely, including its shadow and outline.
		if(!textStyle || !textStyle.font) return;
		
		text.font = textStyle.font;
		text.fontStyle = textStyle.fontStyle;
		if(overrideFontSize)
		text.fontSize = textStyle.fontSize;
		text.color = textStyle.textColor;
		if(overrideAlign)
		text.alignment = textStyle.textAnchor;
		
		// Outline derives from Shadow, so this also removes old outlines before the style's
		// effects are added again. Edit mode needs DestroyImmediate, because Destroy is not
		// allowed there.
		var shadows = GetComponents<UnityEngine.UI.Shadow>();
		foreach(var s in shadows){
			if(Application.isPlaying)
			Destroy(s);
			else
			DestroyImmediate(s);
		}
		
		if(textStyle.enableShadow ){
			var shadow = gameObject.AddComponent<UnityEngine.UI.Shadow>();
			shadow.effectColor = textStyle.shadowColor;
			shadow.effectDistance = new Vector2(textStyle.shadowDistanceX, textStyle.shadowDistanceY);
		}
		
		if(textStyle.enableOutline ){
			var outline = gameObject.AddComponent<UnityEngine.UI.Outline>();
			outline.effectColor = textStyle.outlineColor;
			outline.effectDistance = new Vector2(textStyle.outlineDistanceX, textStyle.outlineDistanceY);
		}
	}
}

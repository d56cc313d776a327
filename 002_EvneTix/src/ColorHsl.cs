/*
 * Holds a colour as a whole-degree hue plus saturation, lightness and alpha, and converts from and
 * to Unity's RGB Color with chroma-based formulas.
 */
using UnityEngine;

public class ColorHsl  {

	int _h;
	float _s;
	float _l;
	float _a;

	public ColorHsl () {
		_h = 0;
		_s = _l = 0;
		_a = 1;
	}

	public ColorHsl (int _h, float _s, float _l) {
		this._h = _h;
		this._s = _s;
		this._l = _l;
		_a = 1;
	}

	public ColorHsl (int _h, float _s, float _l, float _a) : this(_h, _s, _l) {
		this._a = _a;
	}

	public ColorHsl (ColorHsl c) {
		_h = c._h;
		_s = c._s;
		_l = c._l;
		_a = c._a;
	}

	public ColorHsl (Color c) {
		_a = c.a;
		float[] rgb = new float[]{ c.r, c.b, c.g };
		float cmax = Mathf.Max (rgb);
		float cmin = Mathf.Min (rgb);
		float delta = cmax-cmin;
		_l = (cmax + cmin)/2;

		float h1 = 0;

		// A grey (delta zero) has no hue and keeps 0.
		if (delta == 0) {
			h1 = 0;
		}
		else if (cmax == c.r) {
			// Example, Color(1, 0, 0.5): cmax 1 is red, delta 1, l 0.5. h1 = (0 - 0.5) % 6 = -0.5
			// because C# keeps the sign, so _h = -30 becomes 330, and s = 1 / (1 - 0) = 1. The hue
			// is truncated toward zero.
			h1 = ((c.g - c.b) / delta) % 6;
		}
		else if(cmax == c.g) {
			h1 = (c.b - c.r) / delta + 2;
		}
		else if(cmax == c.b) {
			h1 = (c.r - c.g) / delta + 4;
		}

		_h = (int)(60*h1);
		if (_h < 0) _h += 360;

		if (delta == 0) {
			_s = 0;
		}
		else {
			_s = delta / (1-Mathf.Abs(2*_l-1));
		}
	}

	#region data accessors
	public int h {
		get { return _h; }
		// Setters clamp to range; the constructors store values unchecked.
		set { 
			if(value > 360) value = 360;
			if(value < 0) value = 0;
			_h = value;
		}
	}

	public float s {
		get { return _s; }
		set { 
			if(value > 1) value = 1;
			if(value < 0) value = 0;
			_s = value;
		}
	}

	public float l {
		get { return _l; }
		set { 
			if(value > 1) value = 1;
			if(value < 0) value = 0;
			_l = value;
		}
	}

	public float a {
		get { return _a; }
		set { 
			if(value > 1) value = 1;
			if(value < 0) value = 0;
			_a = value;
		}
	}
	#endregion


	/// return the RGB color corresponding to the HSL color stored, usign a linear algorithm
	public Color getRGBColor () {
		// Example for h 330, s 1, l 0.5: C = 1, Hp = 5.5, X = 1 * (1 - |1.5 - 1|) = 0.5, so r = 1
		// and b = 0.5. With m = 0, this gives Color(1, 0, 0.5).
		float C = _s * (1-Mathf.Abs(2*_l-1)); 
		// Hp selects one of six 60-degree sectors; a hue of 360 is the same as 0.
		float Hp = (_h % 360) / 60f; 
		float X = C* (1 - Mathf.Abs(Hp%2 - 1));

		float r = 0;
		float g = 0; 
		float b = 0;

		if (Hp < 1) { 
			r = C;
			g = X;
		}
		else if (Hp < 2) {
			r = X;
			g = C;
		}
		else if (Hp < 3) {
			g = C;
			b = X;
		}
		else if (Hp < 4) {
			g = X;
			b = C;
		}
		else if (Hp < 5) {
			r = X;
			b = C;
		} else if (Hp < 6) {
			r = C;
			b = X;
		}

		// m = l - C/2 shifts all channels so the midpoint of the largest and smallest equals the
		// lightness.
		float m = _l - 0.5f * C;

		float R = r+m;
		float G = g+m;
		float B = b+m;

		return new Color(R, G, B, _a);
	}

	public override string ToString ()
	{
		return string.Format ("HSL({0:F3}, {1:F3}, {2:F3}, {3:F3})", _h, _s, _l, _a);
	}
}

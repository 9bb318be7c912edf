using UnityEngine;

public class Utility
{
	public Utility()
	{
	}
	
	/// <summary>
	/// Ideal projectile formulas: range v²·sin2θ/g and peak height v²·sin²θ/2g, with g taken as the
	/// negated gravity y. For (10,10) and gravity −9.81: θ = 45°, v² = 200, range ≈ 20.39, height ≈
	/// 5.10.
	/// </summary>
	public static Vector2 calcolaGittata(Vector2 velocity)
	{
		float angle = Mathf.Atan2(velocity.y, velocity.x);
		
		float sin = Mathf.Sin(angle);
		float sin2 = Mathf.Sin(2*angle);
		float velSqr = velocity.sqrMagnitude;
		float distance = velSqr*sin2 / -Physics2D.gravity.y;		
		float height = velSqr * Mathf.Pow (sin, 2) / (-2 * Physics2D.gravity.y);

		Vector2 range = new Vector2(distance, height);
		Debug.Log ("vector " + velocity.ToString () + " range " + range.ToString () + " angle " + angle + " 2angle " + (int)(2*angle) + " sin " + sin);
		return range;
	}
	
	public static string ColorToHex(Color32 color)
	{
		// Two uppercase hex digits per channel plus a fixed "ff" alpha, then lowercased;
		// (255,0,128) gives "ff0080ff".
		return (color.r.ToString("X2") + color.g.ToString("X2") + color.b.ToString("X2") + "ff").ToLower();
	}
}

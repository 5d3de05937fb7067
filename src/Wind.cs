/*
 * Runs one wind effect during a character's ultra, in one of two modes chosen by Init, which must
 * be called before Update or trigger events use chara. The global mode scrolls two wind sprites
 * across the arena in a loop, while the mini mode is a moving trigger body with one sprite
 * following it. While overlapping, objects of the three tags are pushed in the team's direction,
 * except the owner's teammates. Update ends the wind through Remove once it leaves the arena or
 * the ultra ends.
 */
using UnityEngine;

public class Wind : MonoBehaviour
{
	public const int GLOBAL = 0;
	public const int MINI = 1;
	
	Character chara;
	int type;
	float power;
	
	Vfx vfx;
	Vfx vfx1;
	Vfx vfx2;
	
	public void Init( Character c, int _type )
	{
		chara = c;
		type = _type;
		if( type == GLOBAL )
		{
			power = chara.ultraParams[0];
			
			vfx1 = VfxManager.instance.GetVfx( VfxManager.GLOBALWIND1 + chara.team.idx );
			vfx1.transform.localScale = new Vector2( chara.team.id, 1 );
			vfx1.transform.position = new Vector2( 0, Constant.ARENAMIDY );
			vfx1.Begin();
			// Snaps the sprite to transparent, then fades it in over 0.6 s.
			iTween.FadeTo(vfx1.gameObject, iTween.Hash( "amount", 0, "time", 0 ));
			iTween.FadeTo(vfx1.gameObject, iTween.Hash( "amount", 1, "time", 0.6f, "delay", 0.02f ));
			
			vfx2 = VfxManager.instance.GetVfx( VfxManager.GLOBALWIND1 + chara.team.idx );
			vfx2.transform.localScale = new Vector2( chara.team.id, 1 );
			// The second sprite starts 48 units behind the first, so the two tile across the
			// scrolling band.
			vfx2.transform.position = new Vector2( -48 * chara.team.id, Constant.ARENAMIDY );
			vfx2.Begin();
			iTween.FadeTo(vfx2.gameObject, iTween.Hash( "amount", 0, "time", 0 ));
			iTween.FadeTo(vfx2.gameObject, iTween.Hash( "amount", 1, "time", 0.6f, "delay", 0.02f ));
		}
		else
		{
			// A mini gust gets a random strength between the two ultra params and starts at x =
			// -30 times team.id, at a random height between -13 and 9.
			power = Random.Range( chara.ultraParams[0], chara.ultraParams[1] );
			transform.position = new Vector2( -30 * chara.team.id, Random.Range( -13f, 9f ) );
			GetComponent<Rigidbody2D>().velocity = new Vector2( power * chara.team.id, 0 );
			
			vfx = VfxManager.instance.GetVfx( VfxManager.MINIWIND1 + chara.team.idx );	
			vfx.transform.localScale = new Vector2( chara.team.id, 1 );
			vfx.transform.position = transform.position;
			vfx.Begin();
			iTween.FadeTo( vfx.gameObject, iTween.Hash( "amount", 1, "time", 0 ));
		}
	}

	void OnTriggerStay2D(Collider2D other)
	{
		if( other.CompareTag( "Ball" ) || other.CompareTag( "Player" ) ||other.CompareTag( "Asteroid" ) )
		{
			if( other.CompareTag( "Player" ) && other.GetComponent<Character>().team == chara.team )
				return;
				
			if( type == MINI && other.CompareTag("Ball") )
			{
				Ball b = other.GetComponent<Ball>();
				// Applied on every physics step while the ball overlaps: with power 10, x velocity
				// gains 1 times team.id and y velocity is scaled by 0.8.
				b.rb.velocity = new Vector2( b.rb.velocity.x + power * 0.1f * chara.team.id, b.rb.velocity.y * ( 1 - power * 0.02f ) );
				b.UpdateDisplay();
			}
			else
			{
				// Other objects are shifted directly by power times deltaTime per call, not
				// through their velocity.
				other.transform.position = new Vector2 ( other.transform.position.x + power * Time.deltaTime * chara.team.id, other.transform.position.y );
			}
				
		}
	}
	
	void Update()
	{
		if( type == GLOBAL )
		{
			vfx1.transform.position = new Vector2( vfx1.transform.position.x + power * Time.deltaTime * chara.team.id, vfx1.transform.position.y );
			vfx2.transform.position = new Vector2( vfx2.transform.position.x + power * Time.deltaTime * chara.team.id, vfx2.transform.position.y );
			// Wraps a sprite back to -48 times team.id once it passes 48 units in the travel
			// direction; with team.id 1, a sprite reaching x = 48 jumps to x = -48.
			if( ( vfx1.transform.position.x - 48 * chara.team.id ) * chara.team.id >= 0 )
			{
				vfx1.transform.position = new Vector2( -48 * chara.team.id, Constant.ARENAMIDY );
			}
			if( ( vfx2.transform.position.x - 48 * chara.team.id ) * chara.team.id >= 0 )
			{
				vfx2.transform.position = new Vector2( -48 * chara.team.id, Constant.ARENAMIDY );
			}
		}
		else
		{
			vfx.transform.position = transform.position;
		}
		
		
		
		if( transform.position.x < -35 || transform.position.x > 35 || !chara.isUltra )
		{
			Remove();
		}
	}
	
	public void Remove()
	{
		if( type == GLOBAL )
		{
			iTween.FadeTo(vfx1.gameObject, iTween.Hash( "amount", 0, "time", 0.4f, "oncomplete", "End" ));
			iTween.FadeTo(vfx2.gameObject, iTween.Hash( "amount", 0, "time", 0.4f, "oncomplete", "End" ));
		}
		else
		{
			iTween.FadeTo(vfx.gameObject, iTween.Hash( "amount", 0, "time", 0.4f, "oncomplete", "End" ));
		}
		
		// The fades run on the separate effect objects, so destroying this object does not cut
		// them short; End is invoked on each effect when its fade finishes.
		Destroy( gameObject );
	}
}

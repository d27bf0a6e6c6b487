/*
 * While the Animation plays, copies the alpha of color onto every listed sprite each frame; each
 * sprite keeps its own RGB.
 */
using UnityEngine;

public class SpritesGroup : MonoBehaviour 
{
	[SerializeField] private SpriteRenderer[] _sprites;
	[SerializeField] private Animation _anim;
	public Color color;

	void Update () 
	{
		if (_anim.isPlaying)
		{
			Fade();
		}
	}

	public void Fade()
	{
	    Color c;
    	for (int i = 0; i < _sprites.Length; i++)
		{
			c = _sprites[i].color;
			c.a = color.a;
			_sprites[i].color = c;
		}
	}


}

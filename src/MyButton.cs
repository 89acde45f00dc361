/*
 * A polled two-texture button: SetButton stores the off and on images and the rectangle, Update is
 * called each frame and reports a press, and DrawGUI draws the image for the current state.
 */
using UnityEngine;



public class MyButton {



	protected	Texture[]	textures;
	protected	Rect		position;
	protected	int			state;

	protected	bool		isRun;
	protected	bool		cursorOver;
	protected	bool		cursorClick;


	
	// public methods

	public virtual void SetButton(Rect position, Texture on, Texture off) {
	
		this.isRun	= true;
		this.position	= position;
		textures	= new Texture[2];
		textures[0]	= off;
		textures[1]	= on;
		state = 0;
	}
	

	public virtual int Update() {
		
		if(isRun == false) {
			return 0;
		}
		
		cursorClick	= false;
		
		if(MyInput.GetTouch(1) == true) {
			
			Vector2 tp	= MyInput.GetTouchPos(0);
			// Touch y is flipped into GUI space, where y grows downward from the top.
			tp.y		= Screen.height - tp.y;

			cursorOver	= Hit.HitPointRect(tp, position);
			
			if(cursorOver == true) {
				
				// A touch that begins inside arms the button; the next Update that still sees the
				// touch inside disarms it and returns 1, and sliding out resets it without a
				// press.
				if(state == 0)		{
					
					if(MyInput.GetTouchBegan(0) == true) {
					
						cursorClick	= true;
						state = 1;
					}
				}
				else if(state == 1)	{
											
					state = 0;
					
					return 1;
				}
			}
			else {
				state = 0;
			}
		}

		return 0;
	}

	public virtual void DrawGUI() {
		
		if(isRun == false) { return; }
		
		// textures[state] is drawn: the off image at state 0, the on image at state 1.
		Draw.DrawTexture(position, textures[state]);
	}

	public Rect	GetPosition()	{ return position; }
	public Texture	getOffTexture()	{ return textures[0]; }
	public Texture	getOnTexture()	{ return textures[1]; }
	public bool	IsButton()	{ return isRun; }
	public void	offButton()	{ isRun = false; }
	public void	onButton()	{ state = 0; isRun = true; }

	public bool	IsPushButton()	{ return (state == 1); }
	public bool	IsCursorOver()	{ return cursorOver; }
	public bool	IsCursorClick()	{ return cursorClick; }

}

/*
 * Restricts the player controller for event missions. EachAwake decodes the event's limit bitmask
 * into one flag per button or weapon, and the other overrides check those flags to refuse input,
 * suppress attacks or switch weapons. The base setup is skipped when options are locked, and ship
 * or vulcan locks are applied at once by changing union or weapon. DrawGUI swaps the bomb and
 * F-button displays by form and draws the touch stick.
 */
using UnityEngine;

public class EventPlayerController : PlayerController {

	protected bool isNoAttack;
	protected bool isNoSub;
	protected bool isNoCharge;
	protected bool isNoOption;
	protected bool isNoShip;
	protected bool isNoVulcan;
	protected bool isNoMain;
	protected bool isNoBom;

	/// <summary>
	/// Each value is a single bit, so several limits combine with | in EventBase's limitPlayer and
	/// are tested here with &amp;.
	/// </summary>
	public enum EVENT_LIMIT	{
		NO_ATTACK	= 0x01,// Attackボタンがない（普通の武器）
		NO_SUB		= 0x02,// subボタンがない（支援用武器）
		NO_CHARGE	= 0x04,// プレイボール
		NO_OPTION	= 0x08,// 変形がない
		NO_SHIP		= 0x10,// cボタンがない
		NO_VULCAN	= 0x20,// オート拡散ばら撒き武器がない
		NO_MAIN		= 0x40,// オート照射武器がない
		NO_BOM		= 0x80,// F,Bがない
	};

	// ゲーム固有初期化
	protected override void EachAwake(){

		ngui_interface.infomation_disp( ngui_interface.DISP_MODE.INFO_BOM, false );
		ngui_interface.update_bom_num( 0 );

		// マニュアルによる制限
		EventBase eb = GameManager.GetEventClass();
		int limitPlayerLocal = eb.GetPlayerLimit();

		if( ( limitPlayerLocal & (int)EVENT_LIMIT.NO_ATTACK ) != 0 ){
			isNoAttack		= true;
		}
		if( ( limitPlayerLocal & (int)EVENT_LIMIT.NO_SUB ) != 0 ){
			isNoSub			= true;
		}
		if( ( limitPlayerLocal & (int)EVENT_LIMIT.NO_CHARGE ) != 0 ){
			isNoCharge		= true;
		}
		if( ( limitPlayerLocal & (int)EVENT_LIMIT.NO_OPTION ) != 0 ){
			isNoOption		= true;
		}
		if( ( limitPlayerLocal & (int)EVENT_LIMIT.NO_SHIP ) != 0 ){
			isNoShip		= true;
		}
		if( ( limitPlayerLocal & (int)EVENT_LIMIT.NO_VULCAN ) != 0 ){
			isNoVulcan		= true;
		}
		if( ( limitPlayerLocal & (int)EVENT_LIMIT.NO_MAIN ) != 0 ){
			isNoMain		= true;
		}
		if( ( limitPlayerLocal & (int)EVENT_LIMIT.NO_BOM ) != 0 ){
			isNoBom			= true;
		}

		// When options are locked, the base EachAwake never runs for this controller.
		if( !isNoOption ){
			base.EachAwake();
		}

		if( isNoShip ){
			ChangeUnion();
		}
		if( isNoVulcan ){
			ChangeWeapon();
		}


	}

	// リターン値は、
	// 1 通常ボタン
	// 0 ない場合
	public override int InputButtonUpdate( bool pause ){	
		if( pause ){
			return 0;
		}

		if ( !enabled ){
			return 0;
		}

		//		next formationへの過渡期は受け付けない
		if( changeFormationObject != null ){
			return 0;
		}

		int input = -1;
		ngui_interface.press_button_RayCheck();

		// The ship form reads the f button as code 2, and the other form reads b as code 3; the
		// first pressed button in the chain wins.
		if( state == (int)STATE.SHIP ){
			if( ngui_interface.press_button_p() ){
				input = 0;
			}else if( ngui_interface.press_button_c() ){
				input = 1;
			}else if( ngui_interface.press_button_f() ){
				input = 2;
			}else if( ngui_interface.press_button_charge() ){
				input = 4;
			}
		}else{
			if( ngui_interface.press_button_p() ){
				input = 0;
			}else if( ngui_interface.press_button_c() ){
				input = 1;
			}else if( ngui_interface.press_button_b() ){
				input = 3;
			}else if( ngui_interface.press_button_charge() ){
				input = 4;
			}
		}

		// 入力があった場合
		if( input != -1 ){
			// Refused inputs return 0 before the select sound plays, so a locked button gives no
			// feedback.
			if( input == 1 ){
				if( isNoShip ){
					return 0;
				}
			}

			// Charge (code 4) is refused if any of four limits is set, so a vulcan lock alone, as
			// in Event04, blocks it.
			if( input == 4 ){
				if( isNoCharge || isNoVulcan || isNoAttack || isNoMain ){
					return 0;
				}
			}

			if( input == 2 ){
				if( isNoOption ){
					return 0;
				}
			}

			if( input == 3 ){
				if( isNoAttack || isNoBom ){
					return 0;
				}
			}

			MySound.Play( MySound.SOUND_LIST.SE_SELECT, MySound.SOUND_MENU.ONCE );

			// Only code 0 returns 1 to the caller; the other codes act here and then fall through
			// to return 0.
			switch(input){
			case 0:
				inputState = -1;
				return 1;
			case 1:
				ChangeUnion();
				break;
			case 2:
				ChangeFormation();
				break;
			case 4:
				ChangeWeapon();
				break;
			case 3:
				AttackBomb();
				break;
			default:break;
			}
		}

		return 0;
	}


	public override void DrawGUI() {
		// 無効の場合
		if ( !enabled ){
			return;
		}

		// The ROBO form shows the bomb count and hides the F button; the other form does the
		// reverse and shows a count of zero.
		if( state == (int)STATE.ROBO ){
			ngui_interface.infomation_disp( ngui_interface.DISP_MODE.INFO_BOM, true ); 
			ngui_interface.infomation_disp( ngui_interface.DISP_MODE.INFO_BUTTON_F, false ); 
			ngui_interface.update_bom_num( bombNum ); 
		} else {
			ngui_interface.infomation_disp( ngui_interface.DISP_MODE.INFO_BOM, false ); 
			ngui_interface.infomation_disp( ngui_interface.DISP_MODE.INFO_BUTTON_F, true ); 
			ngui_interface.update_bom_num( 0 ); 
		}

		childGunScripts[ (int)mainObject ].DrawGUI();
		
		// 操作かたがボタンな場合
		if( inputControllerType == 0 ){
			return;
		}

		// 2Dスティック時の位置
		if( isAttack ){
			// 端点
			float width = inputTexture[0].width;
			float height = inputTexture[0].height;
			
			float x = inputTouchPoint.x - width * 0.5f;
			// Touch y counts up from the bottom while GUI y counts down, so on a 720-pixel screen,
			// with touch y at 100 and a 64-pixel texture, the top edge lands at 720 - 100 - 32 =
			// 588.
			float y = Screen.height - inputTouchPoint.y - height * 0.5f;
			
			// 現在点
			Draw.DrawTexture( x, y, width, height, inputTexture[0] );
			
			// ここから移動軸
			width = inputTexture[1].width;
			height = inputTexture[1].height;
			
			x = inputTouchPoint.x - width * 0.5f;
			y = Screen.height - inputTouchPoint.y - height * 0.5f;
			
			Vector3 v = move.normalized;
			float length = 30;
			x += v.x * length;
			// The knob sits 30 pixels from the centre along the move direction; the z of move maps
			// to screen up, hence the subtraction.
			y -= v.z * length;
			
			Draw.DrawTexture( x, y, width, height, inputTexture[1] );
		}
	}

	protected override void SendAttackMessage() {
		if( !isNoAttack ){
			childObject[(int)mainObject].SendMessage( "SetAttackFlag", true );
		}
	}

	// 変換
	protected override void ChangeFormation() {
		base.ChangeFormation();

		// Re-applied after each formation or union change, so the vulcan lock still holds after
		// the switch.
		if( isNoVulcan ){
			ChangeWeapon();
		}
	}

	// cボタン
	public override void ChangeUnion() {
		base.ChangeUnion();

		if( isNoVulcan ){
			ChangeWeapon();
		}
	}

}

/*
 * Shared helpers on a singleton that read the global player data (Wars_Values.p_data) and the
 * config tables (CfgMgr) for the ship in the currently selected dock, and turn them into weights,
 * store prices, part property totals, camera placement and UI messages. Most ship lookups index
 * p_ships with GetDockSelected() directly, so they expect a dock to be selected;
 * GetCurShipObjectData and IsNotSelectAShip check for -1 first. Server error replies are looked up
 * in the CommonErrCode table and shown as a modal MessageBox or an ErrorMessage tip, then
 * MessageBox.GotoNext runs for the reply's command. Battle results are written back into the same
 * global data.
 */
using UnityEngine;
using System;
using System.IO;
using UnityEngine.UI;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Collections.Generic;
using MsgClass;
using NorneDor;

/// <summary>
///  公共函数库，实现公用行为的代码都应该写在这，以便将来复用
/// </summary>
//-------------------------------------------------------------------------
public class CommonFunc : Singleton<CommonFunc>
{
	/// <summary>
	/// Fallback nation and dock used by DealBattleResultSettleInfo when a caller passes -1 for
	/// either; they must be set before a result arrives or index 0 is used.
	/// </summary>
	public int MissionNationID;
	public int MissionDockID;
	//玩家仓库里没有武器并且没有任何配件的情况下（也有可能有配件，存储在LocalValue其他变量中）
	//点击没有武器的炮塔，视线坐标值（炮管的长度值）
	public const float	EmptyGunLength			= 2.5f;

	//按下按钮，根据船的几何中心点（锚点）与当前海平面计算攻击准星，浮动准星的上浮偏移量
	public const float	UpOffsetRate				= 1.25f;
	public const float	DefaultNearPlane		= 2.5f;				//相机近裁剪平面的默认距离
	public const float	DistanceScale			= 1.2f;				//参考值，基于计算相机位置的点是海平面上的中心点，缩小占用屏幕的比例
	public const float	DistanceScaleForCannon 	= 1.2f;				//参考值，基于计算相机位置的点是炮管中点，缩小占用屏幕的比例

	//---------------------------------------------------------------------

	/// <summary>
	/// 获取本地船数据
	/// </summary>
	/// <returns></returns>
	public Wars_ShipLocalValue GetCurShipLocalValue()
	{
		// Reads the live ship object from the main menu panel, so this only works while that panel
		// exists; every camera and weight helper below that takes localValue depends on it.
		Wars_ShipLocalValue localValue = UIManager.ins.GetCompByName<MainMenuPanel>("MainMenuPanel").NowShipLocalValue;

		return localValue;
	}

	/// <summary>
	/// 通过武器位置获取武器的索引，去库里查找
	/// </summary>
	/// <returns>The current weapon index.</returns>
	/// <param name="weaponSets">Weapon sets.</param>
	public int GetWeaponIndexFromSets( int weaponSets )
	{
		// The gunID stored for this slot on the selected dock's ship; -1 means the slot has no
		// gun, which callers such as GetCurSetsWeaponData and GetCurrentShipDis test for.
		return Wars_Values.p_data.p_ships[Wars_Values.p_data.GetDockSelected()].guns[weaponSets].gunID;
	}

	/// <summary>
	/// Returns the global gun definition mounted in the given slot of the selected ship, or null
	/// when the slot is empty.
	/// </summary>
	public Wars_GlobalGunData GetCurSetsWeaponData( int sets )
	{
		Wars_ShipLocalValue localValue = CommonFunc.Instance.GetCurShipLocalValue();
		int curWeaponIndex = CommonFunc.Instance.GetWeaponIndexFromSets (sets);
		return (-1 == curWeaponIndex) ? null : Wars_Values.GunInfo(curWeaponIndex);	//现在有些没有武器的武器位处于开启的状态，所以还应该在判断一次是否为-1
	}

	/// <summary>
	/// 模拟游戏中主炮包括副炮在选中武器界面模型摄像机的视角摆放
	/// </summary>
	/// <param name="weaponSets">Weapon sets.</param>
	/// <param name="curChooseGunData">Current choose gun data.</param>
	//---------------------------------------------------
	public void SetCamWhenLookWeapon( int weaponSets, Wars_GlobalGunData curChooseGunData )
	{
		// The camera is placed in its parent's space: the parent becomes the pivot at the gun
		// base, and the camera's local offset comes from the slot's config.
		Transform camTrans 						    = Camera.main.transform;
		Wars_ShipLocalValue localValue 			    = CommonFunc.Instance.GetCurShipLocalValue();
		//旋转基准点的坐标与角度
		if (null != camTrans.parent)
		{
			// Pivot is the ship's world position plus the gun mount's localPosition, the same
			// pivot that _getTargetCameraPos uses.
			camTrans.parent.transform.position		= localValue.transform.position + localValue.shipElements.gunPos[weaponSets].localPosition;
			// The parent's yaw is the slot's configured angle minus the mount's current world yaw,
			// so the view stays fixed relative to the gun mount as it turns.
			float roundAngleY 						= localValue.shipData.gunSets[weaponSets].camParentAngleY - localValue.shipElements.gunPos[weaponSets].eulerAngles.y;
			camTrans.parent.transform.localEulerAngles = new Vector3(0f, roundAngleY, 0f);
		}
		
		//摄像机的相对于旋转基准点的位置
		Vector3 point 							    = localValue.transform.position + localValue.shipElements.gunPos[weaponSets].localPosition + new Vector3 (0f, (null == curChooseGunData ? 0f : curChooseGunData.camLookPointY), 0f); 		//基于炮的基座（旋转点）
		
		// Set after the parent is moved and rotated so that LookAt below works from the camera's
		// final world position; with no parent this value is taken as a world position.
		camTrans.localPosition 						= new Vector3(0f, localValue.shipData.gunSets[weaponSets].camLocalPosY, localValue.shipData.gunSets[weaponSets].camLocalPosZ);
		// Aims at a point camLookPointY above the gun base, or at the base itself when no gun data
		// is given.
		camTrans.LookAt (point);
	}

	/// <summary>
	/// Where SetCamWhenLookWeapon would put the camera for this weapon slot, without moving it:
	/// the world position and angles of the camera, the gun base it orbits (targetTrans) and the
	/// camera's offset from that pivot (targetOffset).
	/// </summary>
	public void _getTargetCameraPos( int weaponSets, ref Vector3 targetPos, ref Vector3 targetAngles, ref Transform targetTrans, ref Vector3 targetOffset )
	{
		// Computes the same pose in world space without touching the camera, so a caller can tween
		// toward it.
		Wars_ShipLocalValue localValue 			    = CommonFunc.Instance.GetCurShipLocalValue();
		Wars_GlobalGunData curChooseGunData 	    = GetCurSetsWeaponData(weaponSets);
		targetTrans 								= localValue.shipElements.gunPos[weaponSets];
		Vector3 pivot 								= localValue.transform.position + targetTrans.localPosition;
		float roundAngleY 							= localValue.shipData.gunSets[weaponSets].camParentAngleY - targetTrans.eulerAngles.y;
		// Rotates the configured (0, camLocalPosY, camLocalPosZ) offset by the yaw instead of
		// relying on a parent transform; e.g. yaw 90 turns (0, 5, -10) into (-10, 5, 0).
		targetOffset 								= Quaternion.Euler(0f, roundAngleY, 0f) * new Vector3(0f, localValue.shipData.gunSets[weaponSets].camLocalPosY, localValue.shipData.gunSets[weaponSets].camLocalPosZ);
		targetPos 									= pivot + targetOffset;
		Vector3 point 							    = pivot + new Vector3 (0f, (null == curChooseGunData ? 0f : curChooseGunData.camLookPointY), 0f);
		// Angles come from the direction camera to look point, matching what LookAt produces for
		// the same positions.
		targetAngles 								= Quaternion.LookRotation(point - targetPos).eulerAngles;
	}
	
	/// <summary>
	/// 显示一个DialogBox，关闭的Button，有自己解决问题的方法以作为监听器的函数的名字为枚举类型
	/// </summary>
	/// <param name="msgType">Message type.</param>
	public void ShowSendMsgBox( MessageBoxType msgType)
	{
		// Waiting box: no OK button and fixed text id 501; msgType ties it to the request so it
		// can be closed by that type.
		MessageBoxInfo param = new MessageBoxInfo();
		param.isShowOk = false;
		param.contentStrId = 501;					//正在发送请求中，请稍候..
		param.type = msgType;
		MessageBox.Show(param);
	}

	/// <summary>
	/// 显示一个DialogBox,什么按钮都没有,不能手工关闭
	/// </summary>
	/// <param name="msgType">Message type.</param>
	public void ShowUnlimitSendMsgBox( MessageBoxType msgType)
	{
		// Same content as ShowSendMsgBox but shown through ShowUnlimit, which per the summary
		// cannot be closed by hand.
		MessageBoxInfo param = new MessageBoxInfo();
		param.isShowOk = false;
		param.contentStrId = 501;					//正在发送请求中，请稍候..
		param.type = msgType;
		MessageBox.ShowUnlimit(param);
	}

	/// <summary>
	/// 获得武器的实际重量（包括里面的子弹）
	/// </summary>
	/// <param name="globalData">Global data.</param>
	/// <param name="weaponSets">Weapon sets.于已经打开的武器位置替换武器时传入槽位，没有打开的武器位不用传</param>
	//---------------------------------------------------
	public int WeaponRealWeight(Wars_GlobalGunData globalData, int weaponSets)
	{
		// Weight of a gun in an open slot plus the ammo actually loaded in that slot on the
		// selected ship.
		int realWeight 				= 0;
		int gunWeight  				= globalData.weight;							//炮自身的重量
		// Integer division, so partial binds are dropped: 25 bullets with bind 10 count as 2
		// binds; with weightPerBind 3 that adds 6. A bind of 0 throws.
		int aBulletsBindCount 		= Wars_Values.p_data.p_ships[Wars_Values.p_data.GetDockSelected()].guns[weaponSets].aBullets / globalData.bind;		//A类子弹组数
		int aBulletsWeight 			= aBulletsBindCount * globalData.weightPerBind;   		//A类子弹重量
		int bBulletsBindCount 		= Wars_Values.p_data.p_ships[Wars_Values.p_data.GetDockSelected()].guns[weaponSets].bBullets / globalData.bind;		//B类子弹组数
		int bBulletsWeight 			= bBulletsBindCount * globalData.weightPerBind;   		//B类子弹重量					
		realWeight 					= gunWeight + aBulletsWeight + bBulletsWeight;
		return realWeight;
	}

	/// <summary>
	/// 获得武器的默认重量(含有初始子弹的重量)
	/// </summary>
	/// <param name="globalData">Global data.</param>
	//---------------------------------------------------
	public int WeaponDefaultWeight(Wars_GlobalGunData globalData)
	{
		// Same sum as WeaponRealWeight but from the gun's default loadout, not from a slot.
		int realWeight 				= 0;
		int gunWeight  				= globalData.weight;							//炮自身的重量
		// defaultBulletCount is used as a count of binds and multiplied directly by weightPerBind,
		// with no division by bind.
		int aBulletsBindCount 		= globalData.defaultBulletCount[(int)Wars_Values.BulletIndex.A];		//A类子弹组数
		int aBulletsWeight 			= aBulletsBindCount * globalData.weightPerBind;   		//A类子弹重量
		int bBulletsBindCount 		= globalData.defaultBulletCount[(int)Wars_Values.BulletIndex.B];		//B类子弹组数
		int bBulletsWeight 			= bBulletsBindCount * globalData.weightPerBind;   		//B类子弹重量					
		realWeight 					= gunWeight + aBulletsWeight + bBulletsWeight;
		return realWeight;
	}

	/// <summary>
	/// 显示一个DialogBox
	/// </summary>
	/// <param name="contentStr">Content string.</param>
	//---------------------------------------------------
	public void ShowMsgBox( string contentStr)
	{
		// Plain box with the given text and default buttons.
		MessageBox.Show(new MessageBoxInfo(){contentStr = contentStr});
	}

	/// <summary>
	/// 功能暂时未开启显示
	/// </summary>
	public void ShowNotOpened()
	{
		// String id 733 from the loaded strings table.
		MessageBox.Show(new MessageBoxInfo(){contentStr = Wars_Values.stringsDic[733]});
	}
	
	/// <summary>
	/// 根据错误编号从错误配置表中查找错误信息，并显示在DialogBox中
	/// </summary>
	/// <param name="errorCode">Error code.</param>
	//---------------------------------------------------
	public void ShowErrorMsgBox( int errorCode )
	{
		MessageBoxInfo param = new MessageBoxInfo();
		// Codes missing from the CommonErrCode table show nothing.
		CommonErrCodeCfg codeInfo = CfgMgr.Instance.GetFromUniqueDic<CommonErrCodeCfg>( CfgType.CommonErrCode, errorCode );
		if(null != codeInfo)
		{
			Debug.LogError ( "错误编号:" + codeInfo.ID.ToString ()  );
			Debug.LogError ( "错误信息:" + codeInfo.Value );
			
			// Title text id 502 is shared by every error box here.
			param.titleStrId = 502;
			param.contentStr = codeInfo.Value;
			
			MessageBox.Show(param);
		}
	}

	/// <summary>
	/// 显示指定的错误信息，并显示一个DialogBox，从错误Cfg文件中找到ID为SessionData中ErrorMes返回数据包中对应的错误编号错误信息，并跳转到相应的UI
	/// </summary>
	/// <param name="errorSd">Error sd.</param>
	//--------------------------------------------------
	public bool ShowErrorMsgBox( SessionData errorSd)
	{
		//从服务器返回的错误里得到ID，从ERROR CONFIGURATION表中得到错误字符串
		if((null == errorSd) || errorSd.getData<ErrorMes>() == null)
		{	
			// A reply with no ErrorMes payload is only logged; true tells the caller no box was
			// shown.
			DebugHandler.LogError( "错误:服务器下发的cmd = " + (null == errorSd ? "null" : errorSd.cmd.ToString()) + "项的错误返回结果数据为空" );
			return true;
		}
		
		// Fetched again after the null check above; both calls read the same session data.
		ErrorMes mes 					 = errorSd.getData<ErrorMes>();
		int errorCode 					 = mes.errorCode;
		
		MessageBoxInfo messageParam 	 = new MessageBoxInfo();
		CommonErrCodeCfg codeInfo 		 = CfgMgr.Instance.GetFromUniqueDic<CommonErrCodeCfg>( CfgType.CommonErrCode, errorCode );
		if(null != codeInfo)
		{
			//调用到UI的接口
			DebugHandler.LogError ( "错误编号:" + codeInfo.ID.ToString()  );
			DebugHandler.LogError ( "错误信息:" + codeInfo.Value );
			
			messageParam.titleStrId = 502;
			messageParam.contentStr = codeInfo.Value;
			
			MessageBox.Show(messageParam);
		}
		else
		{
			// An unknown code still falls through to GotoNext and returns false, even though no
			// box was shown.
			DebugHandler.LogError ( "错误:从服务器错误Cfg文件中找不到对应ID的字符串! ID:" + mes.errorCode.ToString ()  );
		}

		// The reply's cmd is cast to MessageBoxType, so a jump registered under the same numeric
		// value runs whether or not a box appeared.
		MessageBox.GotoNext((MessageBoxType)errorSd.cmd);	//如果有注册跳转，先跳转再说
		return false;		//表明弹出了提示窗口
	}

	/// <summary>
	/// Same flow and return values as ShowErrorMsgBox(SessionData), but the text goes to the
	/// ErrorMessage tip instead of a modal box.
	/// </summary>
	public bool ShowErrorTips(SessionData errorSd)
	{
		//从服务器返回的错误里得到ID，从ERROR CONFIGURATION表中得到错误字符串
		if((null == errorSd) || errorSd.getData<ErrorMes>() == null)
		{	
			DebugHandler.LogError( "错误:服务器下发的cmd = " + (null == errorSd ? "null" : errorSd.cmd.ToString()) + "项的错误返回结果数据为空" );
			return true;
		}
		
		ErrorMes mes 					 = errorSd.getData<ErrorMes>();
		int errorCode 					 = mes.errorCode;
		
		MessageBoxInfo messageParam 	 = new MessageBoxInfo();
		CommonErrCodeCfg codeInfo 		 = CfgMgr.Instance.GetFromUniqueDic<CommonErrCodeCfg>( CfgType.CommonErrCode, errorCode );
		if(null != codeInfo)
		{
			//调用到UI的接口
			MonoSingleton<ErrorMessage>.Instance.SetErrorMsg(codeInfo.Value);
		}
		else
		{
			DebugHandler.LogError ( "错误:从服务器错误Cfg文件中找不到对应ID的字符串! ID:" + mes.errorCode.ToString ()  );
		}
		
		MessageBox.GotoNext((MessageBoxType)errorSd.cmd);	//如果有注册跳转，先跳转再说
		return false;		//表明弹出了提示窗口
	}
	
	/// <summary>
	/// 获取服务器保存的存的当前表示船的类型索引的结构
	/// </summary>
	/// <returns>The object data.</returns>
	//---------------------------------------------------
	public Wars_ObjectData GetCurShipObjectData()
	{
		// Guards the p_ships index below; without it -1 would throw.
		if(-1 == Wars_Values.p_data.GetDockSelected())
		{
			DebugHandler.LogError ( "错误:当前未选中任何码头" );
			return null;
		}
		
		// shipClass from the server is the key into the ship definition table.
		int shipClassIndex 					= (int)Wars_Values.p_data.p_ships[Wars_Values.p_data.GetDockSelected()].shipClass;	//服务器保存的表示船类型的索引
		return Wars_Values.ShipInfo(shipClassIndex);
	}
	
	/// <summary>
	/// Dispatches each active touch to one of three callbacks by phase; null callbacks are skipped,
	/// so callers can subscribe to only some phases.
	/// </summary>
	public void SendTouchEvent( TouchDownReponse OnTouchDown, TouchUpReponse OnTouchUp, TouchMoveReponse OnTouchMove )
	{
		if( Input.touchCount > 0 )
		{
			// The loop index i is passed both as the first callback argument and as the pointer id
			// to IsPointerOverGameObject, next to the touch's own fingerId.
			for(int i = 0; i < Input.touchCount; ++i )
			{
				//判断按下
				if( Input.GetTouch(i).phase == TouchPhase.Began )
				{
					if(null != OnTouchDown)
					{
						// Screen position is widened to Vector3 with z = 0; the last argument
						// tells whether the touch started over a UI element.
						OnTouchDown( i, Input.GetTouch(i).fingerId, new Vector3(Input.GetTouch(i).position.x, Input.GetTouch(i).position.y, 0.0f), UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject(i) );
					}
				}
					
				//判断松开
				else if( Input.GetTouch(i).phase == TouchPhase.Ended ||  Input.GetTouch(i).phase == TouchPhase.Canceled )
				{
					// Canceled touches are reported as releases, so a handler never misses the end
					// of a touch.
					if(null != OnTouchUp)
					    OnTouchUp(   i, Input.GetTouch(i).fingerId, new Vector3(Input.GetTouch(i).position.x, Input.GetTouch(i).position.y, 0.0f),  UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject(i) );
				}
				//判断一直按着
				else
				{
					// Every other phase (Moved, Stationary) counts as held and also passes this
					// frame's deltaPosition.
					if(null != OnTouchMove)
						OnTouchMove( i, Input.GetTouch(i).fingerId, new Vector3(Input.GetTouch(i).position.x, Input.GetTouch(i).position.y, 0.0f), new Vector3(Input.GetTouch(i).deltaPosition.x, Input.GetTouch(i).deltaPosition.y, 0.0f), UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject(i) );
				}
			}
		}
	}
	
	/// <summary>
	/// 船身的当前重量 = 船重 + 船上所有已经构建的炮（包括里面的子弹）和副炮的重量 + 船上所有已经构建的装甲的重量
	///   ----  其中部分炮，副炮，装甲是空的，没有进行补充，但是这里属于边际情况，所以不考虑 
	/// </summary>
	/// <returns>The current ship dis.</returns>
	//------------------------------------------------------
	public int GetCurrentShipDis()
	{
		// While false, no file is opened and SaveCountShipDisDebug writes nothing; setting it true
		// writes a trace of each step to StreamingAssets.
		bool isOpenDebug				 = false;

		StreamWriter sw 				 = null;
		if(isOpenDebug)
		{
			FileStream fs 					 = new FileStream(Application.streamingAssetsPath + "/ShipWeightDebugData.txt", FileMode.OpenOrCreate);  
			sw 								 = new StreamWriter(fs);
		}
		
		//服务器保存的表示船类型的索引
		int curDockSelectedIndex 		= Wars_Values.p_data.GetDockSelected();						//得到当前码头的索引
		// Reads the selected dock without checking for -1, so callers must have a dock selected.
		PlayerData.PLAYERSHIP curShip   = Wars_Values.p_data.p_ships[curDockSelectedIndex];		//得到服务器保存的当前该码头中的船
		int shipClassIndex 				= (int)Wars_Values.p_data.p_ships[curDockSelectedIndex].shipClass;	//服务器保存的表示船类型的索引
		Wars_ObjectData shipObjectData  = Wars_Values.ShipInfo(shipClassIndex);
		Wars_ShipLocalValue localValue 			    = GetCurShipLocalValue ();
		
		SaveCountShipDisDebug(isOpenDebug, ref sw, false, "船的类型索引:" + shipClassIndex.ToString () );
		
		//-----------------------------------------------------------------------------------------------------------------------------------
		//算炮及子弹的重量
		//-----------------------------------------------------------------------------------------------------------------------------------
		SaveCountShipDisDebug(isOpenDebug, ref sw, false, "算炮及子弹的重量" );
		int gunTotalWeight				 = 0;
		// Walks the slot count from the ship definition and indexes curShip.guns with the same i,
		// so the saved gun array must be at least that long.
		for(int i = 0; i < shipObjectData.gunSets.Length; ++ i)
		{
			//服务器保存的炮的索引
			int playerShipGunIndex = curShip.guns[i].gunID;		//服务器保存的船上的炮的索引，有可能为-1，表示没有安装炮,要先判断
			if(playerShipGunIndex != -1)
			{
				Wars_GlobalGunData gunGlobalData 	= Wars_Values.GunInfo(playerShipGunIndex);							//从炮的全局属性中得到炮的属性
				gunTotalWeight 						+= gunGlobalData.weight;											//计算炮的重量
				
				//计算炮A类子弹的重量
				SaveCountShipDisDebug(isOpenDebug, ref sw, false, "船武器位" + i.ToString () + "处的武器重量为:" + gunGlobalData.weight);		
				// Float division then truncation after the multiply: 25 bullets, bind 10,
				// weightPerBind 3 give 7.5, stored as 7, while WeaponRealWeight gives 6 for the
				// same load.
				gunTotalWeight						+= (int)(curShip.guns[i].aBullets/(float)gunGlobalData.bind*gunGlobalData.weightPerBind);	//加上A类型子弹的实际重量
				SaveCountShipDisDebug(isOpenDebug, ref sw, false, "aBullets:" + curShip.guns[i].aBullets.ToString () + ",bind:" + gunGlobalData.bind.ToString () +
				                                              	",weightPerBind:" + gunGlobalData.weightPerBind.ToString () );

				SaveCountShipDisDebug(isOpenDebug, ref sw, false, "aBullets/bind*weightPerBind = " + ((int)(curShip.guns[i].aBullets/(float)gunGlobalData.bind*gunGlobalData.weightPerBind)).ToString () );

				//计算炮B类子弹的重量
				gunTotalWeight						+= (int)(curShip.guns[i].bBullets/(float)gunGlobalData.bind*gunGlobalData.weightPerBind);	//加上B类型子弹的实际重量
				SaveCountShipDisDebug(isOpenDebug, ref sw, false, "bBullets:" + curShip.guns[i].bBullets.ToString () + ",bind:" + gunGlobalData.bind.ToString () +
				                                              	",weightPerBind:" + gunGlobalData.weightPerBind.ToString () );
				SaveCountShipDisDebug(isOpenDebug, ref sw, false, "bBullets/bind*weightPerBind = " + ((int)(curShip.guns[i].bBullets/(float)gunGlobalData.bind*gunGlobalData.weightPerBind)).ToString () );
			}
		}
		SaveCountShipDisDebug(isOpenDebug, ref sw, false, "船的武器及子弹总重量:" + gunTotalWeight.ToString () );
		

		//---------------------------------------------------------------------------------
		//算装甲的重量
		//---------------------------------------------------------------------------------
		int armorTotalWeight			 = 0;
		// Armor is given in units per section (front, middle, rear) for belt and deck, each
		// multiplied by the per-unit weight in the ship's first shipData entry.
		PlayerData.PLAYERSHIP.ARMOR armor  	= Wars_Values.p_data.p_ships[Wars_Values.p_data.GetDockSelected()].armor;
		//战列装甲带重量
		armorTotalWeight					+= armor.beltArmorF * shipObjectData.shipData[0].armorWeightBelt; 
		// Example: beltArmorF 4 with armorWeightBelt 50 adds 200.
		SaveCountShipDisDebug(isOpenDebug, ref sw, false, "beltArmorF:" + armor.beltArmorF.ToString () + " * armorWeightBelt:" + shipObjectData.shipData[0].armorWeightBelt.ToString () + 
		                                              "= " + (armor.beltArmorF * shipObjectData.shipData[0].armorWeightBelt).ToString () );
		
		armorTotalWeight					+= armor.beltArmorM * shipObjectData.shipData[0].armorWeightBelt; 
		SaveCountShipDisDebug(isOpenDebug, ref sw, false, "beltArmorM:" + armor.beltArmorM.ToString () + " * armorWeightBelt:" + shipObjectData.shipData[0].armorWeightBelt.ToString () + 
		                                              "= " + (armor.beltArmorM * shipObjectData.shipData[0].armorWeightBelt).ToString () );

		armorTotalWeight					+= armor.beltArmorR * shipObjectData.shipData[0].armorWeightBelt; 
		SaveCountShipDisDebug(isOpenDebug, ref sw, false, "beltArmorR:" + armor.beltArmorR.ToString () + " * armorWeightBelt:" + shipObjectData.shipData[0].armorWeightBelt.ToString () + 
		                                              "= " + (armor.beltArmorR * shipObjectData.shipData[0].armorWeightBelt).ToString () );


		//战列装甲平板的重量
		armorTotalWeight					+= armor.deckArmorF * shipObjectData.shipData[0].armorWeightDeck;
		SaveCountShipDisDebug(isOpenDebug, ref sw, false, "deckArmorF:" + armor.deckArmorF.ToString () + " * armorWeightDeck:" + shipObjectData.shipData[0].armorWeightDeck.ToString () + 
		                                              "= " + (armor.deckArmorF * shipObjectData.shipData[0].armorWeightDeck).ToString () );

		armorTotalWeight					+= armor.deckArmorM * shipObjectData.shipData[0].armorWeightDeck;
		SaveCountShipDisDebug(isOpenDebug, ref sw, false, "deckArmorM:" + armor.deckArmorM.ToString () + " * armorWeightDeck:" + shipObjectData.shipData[0].armorWeightDeck.ToString () + 
		                                              "= " + (armor.deckArmorM * shipObjectData.shipData[0].armorWeightDeck).ToString () );

		armorTotalWeight					+= armor.deckArmorR * shipObjectData.shipData[0].armorWeightDeck;
		SaveCountShipDisDebug(isOpenDebug, ref sw, false, "deckArmorR:" + armor.deckArmorR.ToString () + " * armorWeightDeck:" + shipObjectData.shipData[0].armorWeightDeck.ToString () + 
		                                              "= " + (armor.deckArmorR * shipObjectData.shipData[0].armorWeightDeck).ToString () );

		SaveCountShipDisDebug(isOpenDebug, ref sw, false, "船的装甲总重量为:" + armorTotalWeight.ToString () );

		//---------------------------------------------------------------------------------------------
		//算船自身重量
		//---------------------------------------------------------------------------------------------
		SaveCountShipDisDebug(isOpenDebug, ref sw, false, "船的原始重量为:" + shipObjectData.shipData[0].minDisplace.ToString () );
		// The final trace line passes isOverItem true, which closes the writer; no other call
		// closes it.
		SaveCountShipDisDebug(isOpenDebug, ref sw, true, "船的实际总重量为:" + (shipObjectData.shipData[0].minDisplace + gunTotalWeight + armorTotalWeight).ToString () );

		// Displacement = minDisplace of the hull + guns with ammo + all six armor sections.
		return shipObjectData.shipData[0].minDisplace + gunTotalWeight + armorTotalWeight;
	}

	/// <summary>
	/// Writes one trace line only when debugging is on; isOverItem closes and disposes the writer
	/// and clears the caller's reference through ref, so it must be the last call.
	/// </summary>
	private void SaveCountShipDisDebug( bool isOpenDebug, ref StreamWriter sw, bool isOverItem, string debugStr )
	{
		if(isOpenDebug)
		{
			sw.WriteLine (debugStr);
			if(isOverItem)
			{
				sw.Close ();
				sw.Dispose ();
				sw = null;
			}
		}
	}

	/// <summary>
	/// 获取本地保存的当前用户操控船的方式
	/// </summary>
	/// <returns>The current ship operate state.</returns>
	//------------------------------------------------------
	public ShipOperateType GetCurShipOperateType()
	{
		// First run writes the client default into PlayerPrefs and saves it, so later calls read a
		// stored value.
		if(false == PlayerPrefs.HasKey("NFLShipOperateType"))
		{
			//这句代码只在没有该键的时候执行
			int defaultValue								 = (int)Wars_Values.defaultShipOperateType;
			PlayerPrefs.SetInt( "NFLShipOperateType", defaultValue );
			PlayerPrefs.Save();
			return Wars_Values.defaultShipOperateType;		//如果没有存储，返回客户端定义的默认操作方式
		}
		// The stored int is cast straight to the enum, without checking that it is a defined
		// value.
		return (ShipOperateType)PlayerPrefs.GetInt("NFLShipOperateType");
	}

	/// <summary>
	/// 游戏各种模式开启的条件判断
	/// </summary>
	/// <returns><c>true</c>, if task condition check was valided, <c>false</c> otherwise.</returns>
	/// <param name="m_MapInfo">M_ map info.</param>
	//-------------------------------------------------------
	public bool BattleConditionCheck( BattleModeSelectPanel.BattleMapInfo m_MapInfo, bool isCheckWeapon = true )
	{
		//1.服务器是否安装了船
		bool hasShip 						 = false;
		// Any dock with shipClass other than -1 counts as an installed ship, not only the selected
		// one.
		for(int i = 0; i < Wars_Values.p_data.p_ships.Length; ++i)
		{
			if(-1 != Wars_Values.p_data.p_ships[i].shipClass)
			{
				hasShip 					 = true;
				break;
			}
		}

		// Checks stop at the first failure, which sets the tip text and returns false, so only one
		// reason is shown.
		if(false == hasShip)
		{
			//没有安装任何船
			string msgContent 				 = Wars_Values.stringsDic[654];
			MonoSingleton<ErrorMessage>.Instance.SetErrorMsg(msgContent);
			return false;
		}

		//2.根据不同类型的模式进行进入条件判断
		if(m_MapInfo.type == BattleModeSelectPanel.BattleType.Mission)
		{
			//2.1 副本模式进入条件
			//-----根据关卡索引去库里查找关卡配置
			WarsMissionCfg missionCfg 		 = CfgMgr.Instance.GetFromUniqueDic<WarsMissionCfg>(CfgType.WarsMission, m_MapInfo.missionIdOrPvpBattleType);
			
			//-----前置关卡是否完成
			List<int> preMissionIDList 		 = missionCfg.PreMissionIDList;
			for(int i = 0; i < preMissionIDList.Count; ++i)
			{
				// Every listed prerequisite mission must be in CompletedMissionList; an empty list
				// passes.
				if(false == Wars_Values.p_data.CompletedMissionList.Exists( t=>t == preMissionIDList[i] ))
				{
					//不能开启战斗，这个关卡没有完成
					string msgContent 				 = Wars_Values.stringsDic[655];
					MonoSingleton<ErrorMessage>.Instance.SetErrorMsg(msgContent);
					return false;
				}
			}
			
			//-----判断玩家等级是否满足
			if(Wars_Values.p_data.p_level < missionCfg.RequiredPlayerLv)
			{
				// Text 656 with its digit placeholder replaced by the required level.
				string msgContent 				 = GamePlayUtility.StringReplaceDigit(656, missionCfg.RequiredPlayerLv.ToString());
				MonoSingleton<ErrorMessage>.Instance.SetErrorMsg(msgContent);
				return false;
			}
			
			//-----判断燃油是否足够
			if(Wars_Values.p_data.p_fuel < missionCfg.TipFuel)
			{
				//不能开启战斗，此处没有足够的燃油用于副本战斗
				string msgContent 				 = Wars_Values.stringsDic[657];
				MonoSingleton<ErrorMessage>.Instance.SetErrorMsg(msgContent);
				return false;
			}
			
			//判断银币是否足够
			if(Wars_Values.p_data.p_moneyN < missionCfg.CostSilver)
			{
				//不能开启战斗，此处没有足够的银币用于副本战斗
				string msgContent 				 = Wars_Values.stringsDic[658];
				MonoSingleton<ErrorMessage>.Instance.SetErrorMsg(msgContent);
				return false;
			}
		}
		else if(m_MapInfo.type == BattleModeSelectPanel.BattleType.PVP)
		{
			//2.2 PVP模式进入条件
			//判断银币是否足够
			Dictionary<int, WarsBattleCfg> battleDic 	= CfgMgr.Instance.GetUniqueDic<WarsBattleCfg>(CfgType.WarsBattle);
			// Looked up by the player's server and the PVP type; a null result would throw on the
			// money check.
			WarsBattleCfg battleCfg						= GetPvpWarsBattleCfg( m_MapInfo.missionIdOrPvpBattleType );
			if(Wars_Values.p_data.p_moneyN < battleCfg.TipNormalMoney)
			{
				//不能开启战斗，没有足够银币进行对战
				string msgContent 				 = Wars_Values.stringsDic[658];
				MonoSingleton<ErrorMessage>.Instance.SetErrorMsg(msgContent);
				return false;
			}
		}

		//是否需要进行武器的判断
		if( isCheckWeapon )
		{
			// The weapon check runs last and shows its own tip (504) when it fails.
			if(CommonFunc.Instance.IsNotHasAWeapon())
				return false;
		}

		return true;
	}

	/// <summary>
	/// 计算配置表中的价格对应玩家当前的里程碑购买价格
	/// </summary>
	/// <param name="m_PropCfg">M_ prop block info.</param>
	//-------------------------------------------------------
	public int CountStorePropPrice( WarsStoreCfg m_PropCfg )
	{
		// A MedalPrice of -1 marks items sold for gold, so goldPrice is used in that case.
		bool isMaxed				 	 = (-1 == m_PropCfg.MedalPrice);
		int nowPrice					 = 0;
		if(null == m_PropCfg.BuyLimitParam)
		{
			nowPrice					 = isMaxed ? m_PropCfg.goldPrice : m_PropCfg.MedalPrice;
		}
		else
		{
			// Server time turned into local time, so the sale window is judged by the server clock
			// rather than the device clock.
			DateTime curTime			 = GamePlayUtility.UnixTimeStampToLocalDateTimeWithOffset(MonoSingleton<TimeSystem>.Instance.GetServerTime());				//静态时间
			bool  isHasActiveFlash		 = true;
			// The window counts as active unless a set begin time lies after now or a set end time
			// lies before now.
			if(m_PropCfg.BuyLimitParam.isHasBeginTime &&
			   (m_PropCfg.BuyLimitParam.beginTime.CompareTo(curTime) > 0))
			{
				isHasActiveFlash		 = false;
			}
			
			if(m_PropCfg.BuyLimitParam.isHasEndTime &&
			   (m_PropCfg.BuyLimitParam.endTime.CompareTo(curTime) < 0))
			{
				isHasActiveFlash		 = false;
			}
			
			if(false == isHasActiveFlash )
			{
				nowPrice 				 = isMaxed ? m_PropCfg.goldPrice : m_PropCfg.MedalPrice;
			}
			else
			{
				// Inside an active window the price steps through priceArr by how many times this
				// product was bought before.
				if(m_PropCfg.BuyLimitParam.priceArr.Count > 0)
				{
					ProductBuyData productInfo		= null;
					for(int j = 0; j < Wars_Values.p_data.productBuyDataList.Count; ++j)
					{
						if(Wars_Values.p_data.productBuyDataList[j].productID == m_PropCfg.ID)
						{
							productInfo	= Wars_Values.p_data.productBuyDataList[j];
							break;
						}
					}
					
					int productBuyCount			= 0;
					//之前没有购买过，设置为0
					if(null != productInfo)
					{
						productBuyCount			= productInfo.buyNum; 
					}
					
					int arrCount 				 = m_PropCfg.BuyLimitParam.priceArr.Count;
					// The index is capped at the last tier: with priceArr [10, 20, 30], 0 buys
					// gives 10, 1 gives 20, and 2 or more give 30.
					int index 					 = productBuyCount >= arrCount ? arrCount - 1 : productBuyCount;
					nowPrice 					 = m_PropCfg.BuyLimitParam.priceArr[index];
				}
				else
				{
					nowPrice = isMaxed ? m_PropCfg.goldPrice : m_PropCfg.MedalPrice;
				}
			}
		}
		
		return nowPrice;
	}
	
	/// <summary>
	/// 商店里计算是否显示当前购买的道具
	/// </summary>
	//-------------------------------------------------------
	public void IsShowProp( GameObject propObj, int propID )
	{
		// Assumes propID is in the store table; a null config throws on the next line.
		WarsStoreCfg m_PropCfg				 = CfgMgr.Instance.GetFromUniqueDic<WarsStoreCfg>(CfgType.WarsStore, propID);
		// Items with no buy limit are always shown.
		if( null == m_PropCfg.BuyLimitParam )
		{
			propObj.SetActive(true);
			return;
		}
		
		//更新价格显示
		propObj.GetComponent<StoreProp>().UpdatePriceShow();
		
		DateTime curTime					 = GamePlayUtility.UnixTimeStampToLocalDateTimeWithOffset(MonoSingleton<TimeSystem>.Instance.GetServerTime());			//静态时间
		
		//从服务器数据中取到之前购买的次数
		ProductBuyData productInfo			 = null;
		for(int j = 0; j < Wars_Values.p_data.productBuyDataList.Count; ++j)
		{
			if(Wars_Values.p_data.productBuyDataList[j].productID == propID)
			{
				productInfo	= Wars_Values.p_data.productBuyDataList[j];
				break;
			}
		}
		
		//没有之前购买的记录，直接显示
		if(null == productInfo)
		{
			propObj.SetActive(true);
			return;
		}
		
		//判断活动时间是否已经过期
		bool  isHasActiveFlash				 = true;
		if(m_PropCfg.BuyLimitParam.isHasBeginTime &&
		   (m_PropCfg.BuyLimitParam.beginTime.CompareTo(curTime) > 0))
		{
			isHasActiveFlash				 = false;
		}
		
		if(m_PropCfg.BuyLimitParam.isHasEndTime &&
		   (m_PropCfg.BuyLimitParam.endTime.CompareTo(curTime) < 0))
		{
			isHasActiveFlash 				 = false;
		}
		
		// Outside the sale window a limited item that was already bought is hidden.
		if(false == isHasActiveFlash)
		{
			propObj.SetActive(false);
			return;
		}
		
		//1.有之前的购买记录，而且活动时间没有过期，判断总购买数是否超出
		if(m_PropCfg.BuyLimitParam.buyCountOfSum > 0)
		{
			propObj.SetActive(productInfo.buyNum < m_PropCfg.BuyLimitParam.buyCountOfSum);
			return;
		}
		
		//2.判断当天已经购买的次数是否超出上限值
		if(m_PropCfg.BuyLimitParam.buyCountOfDay > 0 )
		{
			DateTime preBuyTime				 = GamePlayUtility.UnixTimeStampToLocalDateTimeWithOffset(productInfo.lastBuyTime);
			
			//跨天
			if(curTime.Year != preBuyTime.Year ||
			   curTime.Month != preBuyTime.Month ||
			   curTime.Day != preBuyTime.Day)
			{
				propObj.SetActive(true);
			}
			else
			{
				propObj.SetActive(productInfo.buyNum < m_PropCfg.BuyLimitParam.buyCountOfDay);
			}
		}
		else
		{
			propObj.SetActive(true);
		}
	}

	/// <summary>
	/// 深拷贝一个对象
	/// </summary>
	/// <returns>The clone.</returns>
	/// <param name="sourceObj">Source object.</param>
	//-----------------------------------------------
	public T DeepClone<T>( T sourceObj )
	{
		// Round trip through BinaryFormatter in memory; the object graph must be marked
		// [Serializable] or Serialize throws.
		using(Stream objStream = new MemoryStream())
		{
			IFormatter formatter = new BinaryFormatter();
			formatter.Serialize(objStream, sourceObj);
			// Rewinds to the start so Deserialize reads what was just written.
			objStream.Seek(0, SeekOrigin.Begin);
			return (T)formatter.Deserialize(objStream);
		}
	}

	/// <summary>
	/// 标准化一个RectTransform的局部缩放为（1，1，1），旋转为（0，0，0）
	/// </summary>
	/// <param name="trans">Transation.</param>
	//---------------------------------------
	public void NormalizeTrans( RectTransform trans )
	{
		// Only scale and rotation are reset; position and anchors are left as they are.
		trans.localScale				 = Vector3.one;
		trans.localEulerAngles			 = Vector3.zero;
	}

	public Dictionary<int, float> TechInfoToPartProperty( MsgClass.PlayerTechInfo techInfo )
	{
		// Passes the fields of a message-class tech record in the order ship class, weapon,
		// search, performance, protect.
		return PartPropertyIntToBool(techInfo.shipClass, techInfo.weapon, techInfo.search, techInfo.performance, techInfo.protect );
	}

	public Dictionary<int, float> TechInfoToPartProperty(PlayerData.TechInfo techInfo)
	{
		// Same as the overload above for the PlayerData form of the record.
		return PartPropertyIntToBool(techInfo.ShipClass, techInfo.Weapon, techInfo.Search, techInfo.Performance, techInfo.Protect );
	}

	/// <summary>
	/// 根据玩家各个类型的配件解锁状态，计算指定船的属性，从低位向高位
	/// </summary>
	/// <returns>The part property int to bool.</returns>
	/// <param name="shipClass">Ship class.</param>
	/// <param name="weapon">Weapon.</param>
	/// <param name="search">Search.</param>
	/// <param name="performance">Performance.</param>
	/// <param name="protect">Protect.</param>
	//----------------------------------------------------------
	private Dictionary<int, float> PartPropertyIntToBool(int shipClass, int weapon, int search, int performance, int protect )
	{
		Dictionary<int, float> partProperty	 	= new Dictionary<int, float>();

		// Flat table of unlock flags: four bitmaps laid out in blocks of PlayerWarsShipPartSet.MAX
		// entries, weapon first, then search, performance and protect.
		bool[] partStatus 						= new bool[16];											//服务器返回的bitmap转换后的各个部位是否有效的响应结果
		//武器配件状态
		GamePlayUtility.BitFlagObject flag		= new GamePlayUtility.BitFlagObject(weapon);
		for(int i = 0; i < (int)PlayerWarsShipPartSet.MAX; ++i)
		{
			// Bit i of the weapon bitmap (lowest bit first) becomes entry i.
			partStatus[i]						= flag.GetBitStatus( i );
		}
		
		//侦查配件状态
		flag									= new GamePlayUtility.BitFlagObject(search);
		for(int i = 0; i < (int)PlayerWarsShipPartSet.MAX; ++i)
		{
			// Search bits land in the second block, at offset MAX.
			partStatus[(int)PlayerWarsShipPartSet.MAX + i] 	= flag.GetBitStatus( i );
		}
		
		//机动配件状态
		flag 									= new GamePlayUtility.BitFlagObject(performance);
		for(int i = 0; i < (int)PlayerWarsShipPartSet.MAX; ++i)
		{
			partStatus[(int)PlayerWarsShipPartSet.MAX * 2 + i]	= flag.GetBitStatus( i );
		}
		
		//防护配件状态
		flag 									= new GamePlayUtility.BitFlagObject(protect);
		for(int i = 0; i < (int)PlayerWarsShipPartSet.MAX; ++i)
		{
			partStatus[(int)PlayerWarsShipPartSet.MAX * 3 + i]	= flag.GetBitStatus( i );
		}

		flag									= null;

		//所有配件信息
		int Attr_Count 							= CfgMgr.Instance.GetUniqueDic<WarsPartTypeCfg>(CfgType.WarsPartType).Count;
		// All parts configured for this ship class; shipClass is only used for this lookup, not as
		// a bitmap.
		List<WarsPartCfg> warsPartCfgList 		= CfgMgr.Instance.GetFromMultipleDic<WarsPartCfg>( CfgType.WarsPart, (int)shipClass );
		for(int i = 0; i < warsPartCfgList.Count; ++i)
		{
			// Row = part type, column = plan number; e.g. with Attr_Count 4, PartType 2 and
			// PartSet 1 read entry 9.
			int index 							= warsPartCfgList[i].PartType * Attr_Count + warsPartCfgList[i].PartSet;	//根据配件类型以及配件方案号来查找订阅的属性值
			if( partStatus[index] )
			{
				if(!partProperty.ContainsKey(warsPartCfgList[i].PropertyType))
				{
					partProperty.Add( warsPartCfgList[i].PropertyType, warsPartCfgList[i].PropertyValue );
				}
				else
				{
					// Unlocked parts that raise the same property add up, e.g. +5 and +3 give 8.
					partProperty[warsPartCfgList[i].PropertyType] += warsPartCfgList[i].PropertyValue;			//同一类型的属性值会叠加
				}
			}
		}
		
		return partProperty;
	}

	/// <summary>
	/// 从配件中解析出该属性且玩家已购买（开启），把数值返回
	/// </summary>
	/// <returns>The ship property value.</returns>
	/// <param name="ship">Ship.</param>
	/// <param name="id">Identifier.</param>
	//------------------------------------------------
	static public float GetShipPropertyValue( Dictionary<int, float> ship, int id )
	{
		// A null dictionary or an absent property both read as 0, so callers need no checks.
		if(null == ship)
		{
			return 0f;
		}
		
		if(false == ship.ContainsKey( id ))	//找不到配件信息的统一处理成0
		{
			return 0f;
		}

		return ship[id];
	}

	/// <summary>
	/// 检查当前选择的船的索引是否为-1，是代表没有选择船，需要弹出"ERROR: You have not selected a ship."的提示窗口
	/// </summary>
	/// <returns><c>true</c>, if not select A ship was ised, <c>false</c> otherwise.</returns>
	//-------------------------------------------
	public bool IsNotSelectAShip()
	{
		// Short-circuits so p_ships is never indexed with -1; an empty dock (shipClass -1) also
		// counts as not selected.
		bool isNotSelect					 = (-1 == Wars_Values.p_data.GetDockSelected() || -1 == Wars_Values.p_data.p_ships[Wars_Values.p_data.GetDockSelected()].shipClass );
		if(isNotSelect)
		{
			// Shows tip 503 as a side effect; the result is true when there is no usable ship.
			MonoSingleton<ErrorMessage>.Instance.SetErrorMsg(503);
		}
		
		return isNotSelect;
	}
	
	/// <summary>
	/// 检查没有武器
	/// </summary>
	/// <returns><c>true</c>, if a weapon was hased, <c>false</c> otherwise.</returns>
	//-------------------------------------------
	public bool IsNotHasAWeapon()
	{
		// Reads the selected dock's guns without checking the dock index, so a ship must already
		// be selected.
		PlayerData.PLAYERSHIP.GUN[] curPlayerShipData	= Wars_Values.p_data.p_ships[Wars_Values.p_data.GetDockSelected()].guns;
		
		// Despite its name this flag ends true only when no slot has a gun; any gunID other than
		// -1 clears it.
		bool hasAWeapon									= true;
		for(int i = 0; i < curPlayerShipData.Length; ++i)
		{
			if(curPlayerShipData[i].gunID != -1) 
			{
				hasAWeapon								= false;
				break;
			}
		}

		if(hasAWeapon)
		{
			// Tip 504 is shown when the ship has no gun at all; the true result means the check
			// failed.
			MonoSingleton<ErrorMessage>.Instance.SetErrorMsg( 504 );
		}
		
		return hasAWeapon;
	}

	/// <summary>
	/// 得到指定类型的任务完成条件的格式化字符串
	/// </summary>
	/// <returns>The win condition string.</returns>
	/// <param name="conCfg">Condition config.</param>
	//----------------------------------------------------
	public string GetWinConditionStr( WarsWinConditionCfg conCfg )
	{
		string conStr								 = string.Empty;
				
		// Each case fills the config's Description format string; most insert Param0 unchanged.
		switch(conCfg.ConditionType)
		{
			//终止任务进度需要的条件
			//------------------------------------------------------------
		case (int)MissionAimType.cont_and_hand:
			conStr									 = conCfg.Description;
			break;

		//打败n艘船
		//------------------------------------------------------------
		case (int)MissionAimType.defeatNShip:
			conStr 									 = string.Format(conCfg.Description, conCfg.Param0);
			break;

		//打败n艘大船
		//------------------------------------------------------------
		case (int)MissionAimType.defeatNBigShip:
			conStr 									 = string.Format(conCfg.Description, conCfg.Param0);
			break;

		//打败n个炮台
		//------------------------------------------------------------
		case (int)MissionAimType.defeatNTower:
			conStr 									 = string.Format(conCfg.Description, conCfg.Param0);
			break;

		//任务进行n分钟
		//------------------------------------------------------------
		case (int)MissionAimType.stayNSec:
			// Param0 is a count of seconds shown as whole minutes: "150" gives 2. A non-numeric
			// Param0 makes int.Parse throw.
			conStr 									 = string.Format(conCfg.Description, int.Parse(conCfg.Param0)/60);
			break;

		//击沉敌军k类船n艘
		//------------------------------------------------------------
		case (int)MissionAimType.typeAP_NShip:
			conStr 									 = string.Format(conCfg.Description, conCfg.Param0);
			break;

		//击沉敌军n个炮台
		//------------------------------------------------------------
		case (int)MissionAimType.typeAP_NTower:
			conStr 									 = string.Format(conCfg.Description, conCfg.Param0);
			break;
		
		default:
			// Unknown condition types are logged and return an empty string.
			DebugHandler.LogError( "错误:暂没有这种完成条件" );
			break;
		}

		return conStr;
	}
		
	/// <summary>
	/// 根据当前服务器ID和PVP战斗类型获取战斗配置
	/// </summary>
	/// <returns>The pvp battle config.</returns>
	//------------------------------------------------------
	public NorneDor.WarsBattleCfg GetPvpWarsBattleCfg( int pvpBattleType )
	{
		Dictionary<int, WarsBattleCfg> battleDic 	= CfgMgr.Instance.GetUniqueDic<WarsBattleCfg>(CfgType.WarsBattle);
		WarsBattleCfg retBattleCfg					= null;
		// Returns the first entry matching both the player's server ID and the PVP type, or null
		// when none match.
		foreach(KeyValuePair<int, WarsBattleCfg> element in battleDic)
		{
			if(null == retBattleCfg)
			{
				if(element.Value.ServerID == Wars_Values.p_data.serverID && element.Value.BattleType == pvpBattleType )
				{
					retBattleCfg						= element.Value;
					break;
				}
			}
		}

		return retBattleCfg;
	}

	/// <summary>
	/// 弹出快速购买燃油界面
	/// </summary>
	public void FastBuyEnergy()
	{
		// Store item 1301 is the fuel offer; when it is missing the panel is not opened.
		WarsStoreCfg storeCfg = CfgMgr.Instance.GetFromUniqueDic<WarsStoreCfg>(CfgType.WarsStore, 1301);
		if(storeCfg == null)
		{
			Debug.LogError("错误:在WarsStoreCfg中找不到1301燃油罐配置信息");
			return;
		}
		// The panel is initialised with the store entry and a null second argument.
		UIManager.ins.GetCompByName<FastBuyEnergyPanel>("FastBuyEnergyPanel").Init(storeCfg, null);
	}
	
	/// <summary>
	/// 得到当前使用的语言
	/// </summary>
	/// <returns>The used language.</returns>
	public Language GetUsedLanguage()
	{
		SystemLanguage cultureType = SystemLanguage.ChineseSimplified;
		// Either the device language or the one chosen in game settings, depending on the setting.
		if(GameSetting.ins.IsUseSystemLanguage)
		{
			cultureType = Application.systemLanguage;
		}
		else
		{
			cultureType = GameSetting.ins.m_LanguageType;
		}
		
		switch(cultureType)
		{
		// Chinese, Simplified and Traditional all map to the single CH table.
		case SystemLanguage.Chinese:
		case SystemLanguage.ChineseSimplified:	
		case SystemLanguage.ChineseTraditional:
			return Language.CH;
		case SystemLanguage.English:
			return Language.EN;
		case SystemLanguage.Japanese:
			return Language.JP;
		default:
			// Fallback depends on the source: an unsupported device language gives EN, an
			// unsupported chosen setting gives CH.
			if(GameSetting.ins.IsUseSystemLanguage)
			{
				DebugHandler.LogError("警告:暂没有此种语言的字符串配置表,默认使用英文");
				return Language.EN;
			}
			else
			{
				DebugHandler.LogError("警告:暂没有此种语言的字符串配置表,默认使用中文简体");
				return Language.CH;
			}
		}
	}

	public void DealBattleResultSettleInfo(SettleInfo settleInfo,int battleType,int nationID = -1,int dockID = -1)
	{
		// -1 means no ID was passed, so the mission's stored nation and dock are used.
		if (nationID == -1) {
			nationID = MissionNationID;
		}
		if (dockID == -1) {
			dockID = MissionDockID;
		}
		// The old level is kept in playerOldLevel before being replaced, so later UI can compare
		// before and after.
		int _lvLast = Wars_Values.p_data.p_level;
		Wars_Values.p_data.playerOldLevel = _lvLast;
		Wars_Values.p_data.p_level = settleInfo.playerLevel;
		// The SDK is told whenever the level changes, not only on level-up.
		if(_lvLast != settleInfo.playerLevel)
		{
			//SDK 上传用户等级,等级是否发生变化，不一定要升级
			SDKHandler.ins.SendUCExtraData();
		}
		// Level and experience are absolute values from the server; the currencies and dock count
		// below are deltas added to the current totals.
		Wars_Values.p_data.p_exp = settleInfo.playerExp;
		Wars_Values.p_data.p_moneyN += settleInfo.chgNormalMoney;
		Wars_Values.p_data.p_moneyG += settleInfo.chgGoldMoney;
		Wars_Values.p_data.p_Medal += settleInfo.chgMedal;
		Wars_Values.p_data.p_dockOwned += settleInfo.chgActiveDocks;
		// A negative nation ID skips the nation update and only logs.
		if (nationID >= 0) {
			Wars_Values.p_data.p_nationData[nationID].nationLevel = settleInfo.nationLevel;
			Wars_Values.p_data.p_nationData[nationID].nationREXP = settleInfo.nationExp;
		} else {
			Debug.LogError("No country for battle result!! dockID: "+dockID);
		}

		if (Wars_Values.p_data.p_ships[dockID].shipClass >= 0) {
			// Wins are counted for every battle type except 1, and only when retType is positive.
			if (battleType != 1) {
				Wars_Values.p_data.p_ships[dockID].win += settleInfo.retType > 0 ? 1 : 0;
			}
			// Repair time is overwritten from the result whenever the dock holds a ship.
			Wars_Values.p_data.p_ships[dockID].repairTime = settleInfo.repairTime;
		} else if (Wars_Values.p_data.p_ships[dockID].shipClass < 0 && Wars_Values.p_data.isGotDataFromServer) {
			Debug.LogError("No ship for battle result!! dockID: "+dockID);
		}

	}

	#region System Property
	//获取当前船身携带的炮当炮弹的最大伤害
	//-------------------------------------------------------
	private int GetMaxGunDamage()
	{
		PlayerData.PLAYERSHIP.GUN[] curPlayerShipData	= Wars_Values.p_data.p_ships[Wars_Values.p_data.GetDockSelected()].guns;
		int maxDam = 0;
		for(int i = 0; i < curPlayerShipData.Length; ++i)
		{
			if(curPlayerShipData[i].gunID == 0) 
			{
				int damage = Wars_Values.GunInfo(curPlayerShipData[i].gunID).damage;
				if( damage > maxDam)
				{
					maxDam = damage;
				}
			}
		}
		return maxDam;
	}

	private int GetShipMaxHP()
	{
		int maxShipHP = 0;
		// Max HP comes from the saved ship record, not from the ship definition table.
		maxShipHP= Wars_Values.p_data.p_ships[Wars_Values.p_data.GetDockSelected()].shipInfo.maxHp;

		return maxShipHP;
	}

	//获取当前船身携带的鱼雷、导弹的最大伤害
	//-------------------------------------------------------
	private int GetMaxTorpedoDamage()
	{
		PlayerData.PLAYERSHIP.GUN[] curPlayerShipData	= Wars_Values.p_data.p_ships[Wars_Values.p_data.GetDockSelected()].guns;
		int maxDam = 0;
		for(int i = 0; i < curPlayerShipData.Length; ++i)
		{
			if(curPlayerShipData[i].gunID == 1 || curPlayerShipData[i].gunID == 4 && curPlayerShipData[i].gunID == 5) 
			{
				int damage = Wars_Values.GunInfo(curPlayerShipData[i].gunID).damage;
				if( damage > maxDam)
				{
					maxDam = damage;
				}
			}
		}
		return maxDam;
	}
	

	private void GetShipSpeed()
	{
	}

	private int GetCurShipDis()
	{
		// Same displacement as GetCurrentShipDis.
		return GetCurrentShipDis();
	}

	private float GetShipTurnSpeed()
	{
		float maxShipTurnSpeed = 0;

		// Max turn angle from the first shipData entry of the selected ship's definition.
		maxShipTurnSpeed = Wars_Values.ShipInfo(Wars_Values.p_data.p_ships[Wars_Values.p_data.GetDockSelected()].shipClass).shipData[0].maxturnAngle;

		return maxShipTurnSpeed;
	}

	private float GetMaxGunRange()
	{
		PlayerData.PLAYERSHIP.GUN[] curPlayerShipData	= Wars_Values.p_data.p_ships[Wars_Values.p_data.GetDockSelected()].guns;
		float maxRange = 0;
		for(int i = 0; i < curPlayerShipData.Length; ++i)
		{
			if(curPlayerShipData[i].gunID == 0) 
			{
				float range = Wars_Values.GunInfo(curPlayerShipData[i].gunID).Range;
				if( range > maxRange)
				{
					maxRange = range;
				}
			}
		}
		return maxRange;
	}
	

	private float GetMaxTorpedoRange()
	{
		PlayerData.PLAYERSHIP.GUN[] curPlayerShipData	= Wars_Values.p_data.p_ships[Wars_Values.p_data.GetDockSelected()].guns;
		float maxRange = 0;
		for(int i = 0; i < curPlayerShipData.Length; ++i)
		{
			if(curPlayerShipData[i].gunID == 1 || curPlayerShipData[i].gunID == 4 && curPlayerShipData[i].gunID == 5) 
			{
				float range = Wars_Values.GunInfo(curPlayerShipData[i].gunID).Range;
				if( range > maxRange)
				{
					maxRange = range;
				}
			}
		}
		return maxRange;
	}
	#endregion

	#region PVP Time Functions
	/// <summary>
	/// 检查PVP时间， 当切换出UI窗口时开启
	/// </summary>
	public void CheckPvpTimeAtOpen()
	{
		// While the PVP wait countdown is running, it is hidden when another UI window opens.
		if(Wars_Values.p_data.IsShowingPvpWaitTime)
		{
			GameObject gObjCountDown = UIManager.ins.GetCompByName<CountDownTimePanel>("CountDownTimePanel").gameObject;
			if(gObjCountDown.activeSelf)
			{
				gObjCountDown.SetActive(false);
			}
		}
	}

	/// <summary>
	///检查PVP时间， 当切换回UI窗口时开启
	/// </summary>
	public void CheckPvpTimeAtClose(bool enableWaitingBattleMode)
	{
		// Restores the countdown when the window closes; with the flag set it also switches the
		// main menu back to waiting-for-battle mode.
		if(Wars_Values.p_data.IsShowingPvpWaitTime)
		{
			GameObject gObjCountDown = UIManager.ins.GetCompByName<CountDownTimePanel>("CountDownTimePanel").gameObject;
			gObjCountDown.SetActive(true);
			if(enableWaitingBattleMode)
			{
				UIManager.ins.GetCompByName<MainMenuPanel>("MainMenuPanel").EnableWaitingBattleMode(true);
			}
		}
	}
	#endregion

	/// <summary>
	/// 获取较短名称
	/// </summary>
	public string GetShortName( string name )
	{
		string shortName = string.Empty;
		// Names longer than six characters are cut to six plus an ellipsis: "Destroyer" becomes
		// "Destro...". A null name throws.
		if(name.Length > 6)
		{
			shortName = name.Substring(0, 6) + "...";
		}
		else
		{
			shortName = name;
		}	

		return shortName;
	}

	/// <summary>
	/// 获取较短名称
	/// </summary>
	public string GetShortName2( string name )
	{
		string shortName = string.Empty;
		// Same cut as GetShortName but without the ellipsis: "Destroyer" becomes "Destro".
		if(name.Length > 6)
		{
			shortName = name.Substring(0, 6);
		}
		else
		{
			shortName = name;
		}	

		return shortName;
	}
}

/*
 * Serializable record that ties one friends-menu tab button to its icons, background sprite,
 * content view and index.
 */
using System;
using UnityEngine;

[System.Serializable]
public class UIFriendsTab {

	public string Type ;

	public GameObject Button ;
	public UI2DSprite ButtonPressedSprite ;
	public GameObject ButtonIconObject ;
	public UI2DSprite ButtonIconSprite ;
	public Sprite ButtonIconActive ;
	public Sprite ButtonIconUnactive ;
	public GameObject ButtonTargetContentView ;
	public int Iteration ;

}

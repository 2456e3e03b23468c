/*
 * Per-slot record that caches a friend slot's objects and user, so refreshes need not search the
 * child objects again.
 */
using System;
using UnityEngine;

[System.Serializable]
public class UIFriendsType {

	public string Type ;
	public string Login ;
	public UserType UserType ;
	public GameObject uiItemObject ;
	public GameObject needHelpObject ;
	public UI2DSprite uiItemWindowSprite ;
	public UI2DSprite uiItemAvatarSprite ;
	public UILabel uiItemXpLabel ;
	public UILabel uiItemName ;

}

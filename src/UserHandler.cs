using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The player and the other farmers the friends menu lists, and the switch between the player's
/// own map and a friend's map.
/// </summary>
public class UserHandler : MonoBehaviour
{
    #region Members
    public UserDataManager userDataManager;

    /// <summary>
    /// Other farmers shown from slot 1 of the friends menu.
    /// </summary>
    public List<UserType> usersData = new List<UserType>();

    /// <summary>
    /// The signed-in social account's friends who play.
    /// </summary>
    public List<UserType> facebookUsers = new List<UserType>();

    /// <summary>
    /// Farmers the player follows.
    /// </summary>
    public List<UserType> followingData = new List<UserType>();

    /// <summary>
    /// True while a friend's map is shown because the player came from the newspaper; the friend's
    /// shop then opens by itself.
    /// </summary>
    public bool fromNewspaper;

    /// <summary>
    /// The farmer whose map is shown, or null on the player's own map.
    /// </summary>
    public UserType visitedUser;
    #endregion

    #region Accessors
    public static UserHandler get { get { return Singleton<UserHandler>.Instance; } }

    public UserDataManager data { get { return userDataManager; } }
    #endregion

    /// <summary>
    /// Takes the account from the load response (the server makes a new login and password for a
    /// new farm).
    /// </summary>
    public void Network_UpdateData(object networkResponseData)
    {
        BGLoadingData.BGLoadingDataResponse loadingData = networkResponseData as BGLoadingData.BGLoadingDataResponse;

        data.SetUser(loadingData.login, loadingData.pass);

        Network_GetUsers();
    }

    /// <summary>
    /// Asks the server for the player's friends (command 10200001).
    /// </summary>
    public void Network_GetUsers()
    {
        BGClientHandler.get.SetCommand(data.GetLogin, 10200001, string.Empty, string.Empty, string.Empty, 0, 0);
        BGClientHandler.get.SendCommand(Network_UpdateUsers);
    }

    /// <summary>
    /// The reply's data lists one friend a line, the values split by tabs: login, farm name, level,
    /// social ID, and "1" when the friend asks for help. They become usersData, the friends shown
    /// from slot 1 of the friends menu.
    /// </summary>
    public void Network_UpdateUsers(object networkResponseData)
    {
        BGCommand.BGCommandResponse response = networkResponseData as BGCommand.BGCommandResponse;
        if (response == null || !response.isDone)
        {
            return;
        }

        List<UserType> users = new List<UserType>();
        foreach (string line in response.data.Split('\n'))
        {
            string[] values = line.Split('\t');
            if (values.Length < 3 || string.IsNullOrEmpty(values[0]))
            {
                continue;
            }

            int level;
            int.TryParse(values[2], out level);

            UserType user = new UserType(values[0], values.Length > 3 ? values[3] : string.Empty, false, TypesData.FRIEND_TYPE_FRIEND, "ui_friends_menu_friend_slot_default_avatar", level);
            user.name = values[1];
            user.needHelp = values.Length > 4 && values[4] == "1";
            users.Add(user);
        }
        usersData = users;
    }

    /// <summary>
    /// The signed-in social account's friends who play: the friends above whose social ID is among
    /// the account's friends (social ID to picture address), with their social pictures.
    /// </summary>
    public void Facebook_UpdateUsers(Dictionary<string, string> friendPictures)
    {
        facebookUsers = new List<UserType>();
        foreach (UserType user in usersData)
        {
            if (!string.IsNullOrEmpty(user.m_SocialID) && friendPictures.ContainsKey(user.m_SocialID))
            {
                UserType friend = new UserType(user.m_Login, user.m_SocialID, false, TypesData.FRIEND_TYPE_FRIEND, friendPictures[user.m_SocialID], user.m_Experience);
                friend.name = user.name;
                friend.needHelp = user.needHelp;
                facebookUsers.Add(friend);
            }
        }
        // The menu's items follow at once (logging out removes them by login).
        UIFriends.get.UI_Items_Update();
    }

    /// <summary>
    /// Shows a friend's farm: the friend's map replaces the player's, the visit window opens and
    /// the friend's shop is fetched. The crab and lily, the courier and the neighbour stay away
    /// while visiting.
    /// </summary>
    public void Network_LoadUserMap(UserType user, bool userFromNewspaper)
    {
        if (user == null || string.IsNullOrEmpty(user.m_Login))
        {
            return;
        }

        visitedUser = user;
        fromNewspaper = userFromNewspaper;

        // The open windows belong to the map that is going away.
        UIHanlder.get.CloseAll();

        UIRoadsideShop.get.isFriend = true;
        UIUserMap.get.friendId = user.m_Login;

        Characters_SetVisible(false);

        BuildingHandler.get.Network_GetUserMap(user.m_Login, Network_LoadUserMap_Complete);
    }

    private void Network_LoadUserMap_Complete()
    {
        UIUserMap.get.UI_DoVisible();
        UIRoadsideShop.get.Network_GetFriendData();
        MapLife_Check();
    }

    /// <summary>
    /// Back home from a friend's farm: the player's own map is loaded again from the server and
    /// everything hidden during the visit comes back.
    /// </summary>
    public void Network_LoadMainUserMap()
    {
        visitedUser = null;
        fromNewspaper = false;

        UIHanlder.get.CloseAll();

        UIRoadsideShop.get.isFriend = false;
        UIRoadsideShop.get.friendData = null;
        UIUserMap.get.UI_DoHide();

        BuildingHandler.get.Network_GetUserMap(data.GetLogin, Network_LoadMainUserMap_Complete);
    }

    private void Network_LoadMainUserMap_Complete()
    {
        Characters_SetVisible(true);
        MapLife_Check();
        UIRoadsideShop.get.UpdateData();
    }

    /// <summary>
    /// The crab and the lily show only on the player's own map.
    /// </summary>
    private void MapLife_Check()
    {
        MapLifeHandler.get.CheckCrab();
        MapLifeHandler.get.CheckLily();
    }

    private void Characters_SetVisible(bool isVisible)
    {
        if (CharacterOrderCourierHandler.get.currentCharacterOrderCourier != null)
        {
            CharacterOrderCourierHandler.get.currentCharacterOrderCourier.CharacterEnabled(isVisible);
        }
        if (CharacterNeighborHandler.get.currentCharacterNeighbor != null)
        {
            CharacterNeighborHandler.get.currentCharacterNeighbor.CharacterEnabled(isVisible);
        }
    }
}

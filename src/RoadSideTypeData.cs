/*
 * Holds one roadside sale offer: the item type, count, price and state, the seller's user data,
 * the buyer's fields, flags for help and advertising, and an end time.
 */
using System;
using UnityEngine;

[Serializable]
public class RoadSideTypeData {
    public string ID { get; set; }
    public string UID { get; set; }
    public string Type { get; set; }
    public int Count { get; set; }
    public int Price { get; set; }
    public string State { get; set; }

    public string IDBuyer;
    public string buyerFarmName;
    public string facebookIDBuyer;

    public string UserID { get; set; }
    public string UserName { get; set; }
    public string FriendID { get; set; }
    public string facebookName;
    public int Expirience { get; set; }
    public bool NeedHelp { get; set; }
    public bool Advertise { get; set; }

    public GameObject soldUserParent;

    public long TimeEnd { get; set; }

    /// <summary>
    /// Formats a subset for logging, one field a line; UID, buyer, friend, flag and end-time fields
    /// are left out, and the State line begins with a space.
    /// </summary>
    public override string ToString() {
        return "ID -> [ " + ID + " ]\n" +
                     "Type -> [ " + Type + " ]\n" +
                     "Count -> [ " + Count + " ]\n" +
                     "Price -> [ " + Price + " ]\n" +
                     " State -> [ " + State + " ]\n" +
                     "UserID -> [ " + UserID + " ]\n" +
                     "UserName -> [ " + UserName + " ]\n" +
                     "Expirience -> [ " + Expirience + " ]";
    }
}

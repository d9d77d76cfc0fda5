/*
 * Holds one user's profile, copied from a server Hashtable. Each field is set only when its key is
 * present and non-null; otherwise it keeps its default. Numeric and date fields are parsed with
 * Parse or ParseExact, so a malformed value throws out of the constructor. Assigning avatar starts
 * an image download. When the download returns for the GameManager's signed-in user, the texture
 * is broadcast through the EventDispatcher and stored as PNG bytes in a PlayerPrefs dictionary
 * keyed by time. Currency entries are read last and can overwrite money.
 */
using Fields;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public class UserInfo
{
    private string _avatar = string.Empty;
    public UserInfo() { }
    public UserInfo(Hashtable info)
    {
        if (info != null)
        {
            if (info.Contains("acc_id") && info["acc_id"] != null)
                this.acc_id = int.Parse(info["acc_id"].ToString());
            if (info.Contains("username") && info["username"] != null)
                this.username = info["username"].ToString();
            if (info.Contains("displayName") && info["displayName"] != null)
                this.displayName = info["displayName"].ToString();
            if (info.Contains("email") && info["email"] != null)
                this.email = info["email"].ToString();
            if (info.Contains("firstname") && info["firstname"] != null)
                this.firstName = info["firstname"].ToString();
            if (info.Contains("lastname") && info["lastname"] != null)
                this.lastname = info["lastname"].ToString();
            if (info.Contains("mobile") && info["mobile"] != null)
                this.mobile = info["mobile"].ToString();
            if (info.Contains("accesstoken") && info["accesstoken"] != null)
                this.accessToken = info["accesstoken"].ToString();
            if (info.Contains("birthday") && info["birthday"] != null)
                this.birthday = System.DateTime.ParseExact(info["birthday"].ToString(), "yyyy-MM-dd HH:mm:ss", null);
            if (info.Contains("gender") && info["gender"] != null)
                this.gender = int.Parse(info["gender"].ToString());
            if (info.Contains("address") && info["address"] != null)
                this.address = info["address"].ToString();
            if (info.Contains("cp") && info["cp"] != null)
                this.cp = info["cp"].ToString();
            if (info.Contains("email_active") && info["email_active"] != null)
                this.email_active = (bool)info["email_active"];
            if (info.Contains("mobile_active_time") && info["mobile_active_time"] != null)
                this.mobile_active_time = info["mobile_active_time"].ToString();
            if (info.Contains("idnumber") && info["idnumber"] != null)
                this.idnumber = info["idnumber"].ToString();
            if (info.Contains("avatar") && info["avatar"] != null)
                this.avatar = info["avatar"].ToString();
            if (info.Contains("experience") && info["experience"] != null)
                this.exp = int.Parse(info["experience"].ToString());
            if (info.Contains("balance") && info["balance"] != null)
                this.money = long.Parse(info["balance"].ToString());
            if (info.Contains("level") && info["level"] != null)
                this.level = int.Parse(info["level"].ToString());
            if (info.Contains("vip_level") && info["vip_level"] != null)
                this.vip = int.Parse(info["vip_level"].ToString());
            if (info.Contains("online_time") && info["online_time"] != null)
                this.online_time = int.Parse(info["online_time"].ToString());
            // Unlike other fields, a present but null friend_status becomes an empty string, while
            // a missing key leaves it null.
            if (info.Contains("friend_status"))
                if (info["friend_status"] == null)
                    this.friend_status = string.Empty;
                else
                    this.friend_status = info["friend_status"].ToString();
            // Processed after balance, so an IP entry under currencies replaces the money value
            // taken from balance.
            if (info.Contains("currencies") && info["currencies"] is Hashtable)
            {
                Currencies(info["currencies"] as Hashtable);
            }
        }
    }

    public int acc_id { get; set; }
    public string username { get; set; }
    public string displayName { get; set; }
    public string email { get; set; }
    public string firstName { get; set; }
    public string lastname { get; set; }
    public string mobile { get; set; }
    public string accessToken { get; set; }
    public string fullName
    {
        // string.Join treats null parts as empty, so with firstName "A" and no lastname the result
        // is "A " with a trailing space.
        get { return string.Join(" ", firstName, lastname); }
    }
    public DateTime birthday { get; set; }
    public int gender { get; set; }
    public string address { get; set; }
    public string cp { get; set; }
    public bool email_active { get; set; }
    public string mobile_active_time { get; set; }
    public long money { get; set; }
    public long xu { get; set; }
    public string idnumber { get; set; }
    public Texture avatarTexture { get; set; }
    /// <summary>
    /// Setting a non-empty value starts a download and stores the string at once; avatarTexture
    /// changes only later, when a non-null texture arrives.
    /// </summary>
    public string avatar
    {
        get
        {
            return _avatar;
        }
        set
        {
            if (!string.IsNullOrEmpty(value))
            {
                ServerWeb.GetImageFromUrl(value, null, delegate (Texture texture)
                {
                    if (texture != null)
                    {
                        avatarTexture = texture;
                        // Only the signed-in user's picture becomes the avatar and is cached.
                        if (this != Singleton<GameManager>.Instance.userInfo) return;
                        ManagerSingleton<EventDispatcher>.Instance.OnChangeAvatar(texture);
                        // The cache is a JSON dictionary from DateTime to PNG bytes, which
                        // Json.NET writes as base64 strings; CURRENT_AVATAR holds the key of the
                        // entry in use.
                        Dictionary<System.DateTime, byte[]> dataDic = new Dictionary<System.DateTime, byte[]>();
                        if (PlayerPrefs.HasKey(Cache.LIST_AVATAR))
                        {
                            dataDic = JsonConvert.DeserializeObject<Dictionary<System.DateTime, byte[]>>(PlayerPrefs.GetString(Cache.LIST_AVATAR));
                            if (PlayerPrefs.HasKey(Cache.CURRENT_AVATAR))
                            {
                                // With an existing list and a current key, that entry's image is
                                // overwritten in place. If the key is not in the list, nothing is
                                // added, but the list is still saved back.
                                if (dataDic.ContainsKey(JsonConvert.DeserializeObject<System.DateTime>(PlayerPrefs.GetString(Cache.CURRENT_AVATAR))))
                                {
                                    // The cast requires the downloaded texture to be a Texture2D,
                                    // since only that type has EncodeToPNG.
                                    dataDic[JsonConvert.DeserializeObject<System.DateTime>(PlayerPrefs.GetString(Cache.CURRENT_AVATAR))] = ((Texture2D)texture).EncodeToPNG();
                                }
                            }
                            else
                            {
                                // A list without a current key gets a new entry keyed by the
                                // present time, and that time becomes the current key.
                                System.DateTime keyDateTime = DateTime.Now;
                                PlayerPrefs.SetString(Cache.CURRENT_AVATAR, JsonConvert.SerializeObject(keyDateTime));
                                dataDic.Add(keyDateTime, ((Texture2D)texture).EncodeToPNG());
                            }
                        }
                        else
                        {
                            // With no cached list at all, a fresh one-entry dictionary is started
                            // under the present time.
                            System.DateTime keyDateTime = DateTime.Now;
                            dataDic = new Dictionary<System.DateTime, byte[]>();
                            PlayerPrefs.SetString(Cache.CURRENT_AVATAR, JsonConvert.SerializeObject(keyDateTime));
                            dataDic.Add(keyDateTime, ((Texture2D)texture).EncodeToPNG());
                        }
                        PlayerPrefs.SetString(Cache.LIST_AVATAR, JsonConvert.SerializeObject(dataDic));
                    }
                });
            }
            _avatar = value;
        }
    }
    public int exp { get; set; }
    public int level { get; set; }
    public int vip { get; set; }
    public string friend_status { get; set; }
    public int online_time { get; set; }
    /// <summary>
    /// Reads the balance of each currency entry present, XU into xu and IP into money; an entry
    /// that is not a Hashtable or lacks balance throws.
    /// </summary>
    public void Currencies(Hashtable currency)
    {
        if (currency.Contains("XU"))
        {
            Hashtable item = currency["XU"] as Hashtable;
            this.xu = long.Parse(item["balance"].ToString());
        }
        if (currency.Contains("IP"))
        {
            Hashtable item = currency["IP"] as Hashtable;
            this.money = long.Parse(item["balance"].ToString());
        }
    }
}
